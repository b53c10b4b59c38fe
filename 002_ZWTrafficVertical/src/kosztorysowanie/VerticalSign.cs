/*
 * Holds one sign's grouped entities, sorted into categories by SignFactory and counted by
 * CalculateCosts.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace kosztorysowanie
{
    public class VerticalSign
    {
        public List<BlockReference> TopViews;
        public List<BlockReference> SideViews;
        public List<MLeader> MLeaders;
        public List<BlockReference> Descriptions;
        public List<BlockReference> States;
    }
}
