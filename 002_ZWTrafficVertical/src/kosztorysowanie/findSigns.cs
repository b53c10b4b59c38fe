/*
 * Turns a selection set into a list of signs, one for each distinct group among the selected
 * objects.
 */
using Library;
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;

namespace kosztorysowanie
{
    public class findSigns
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

        public List<VerticalSign> Znaki(SelectionSet SS, ITextProvider txts)
        {
            List<VerticalSign> znaki_ = new List<VerticalSign>();

            SignFactory VSF= new SignFactory();         

            // Groups already turned into signs are collected here, so picking a post and its panel
            // from the same group adds that sign once. Null and repeated groups are also added,
            // which does not change the result.
            List<Group> recentGroups = new List<Group>();
            Group grupa = null;


            foreach (SelectedObject i in SS)
            {
                VerticalSign vSign = VSF.createSign(i.ObjectId, txts,recentGroups, out grupa);

                recentGroups.Add(grupa);

                znaki_.Add(vSign);        
                
              
            }

            recentGroups.Clear();

            // Remove returns true as long as it finds a null to remove. The loop strips out every
            // null left by rejected or ungrouped objects.
            do
            { } while (znaki_.Remove(null));


            return znaki_;
        }

        

    }
}
