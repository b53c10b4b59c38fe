/*
 * Counts the parts of vertical signs for a cost estimate and prints the totals. Clamp counts come
 * from BOM.ini in the configs folder. Its section is the top-view block name and its key is
 * NumberOfClamps, with 2 as the fallback. Kosztorys_cmd calls ileObejm for each sign and then
 * sumaObiektow once with the sum.
 */
using Library;
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;


namespace kosztorysowanie
{
    public class CalculateCosts
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

        /// <summary>
        /// Each top view's clamp count is multiplied by the sign's number of side views. For
        /// example, top views with 2 and 3 clamps and 3 side views give (2 + 3) × 3 = 15.
        /// </summary>
        public int ileObejm(VerticalSign Znak, ITextProvider txts)
        {
            int calkowitaObejma = 0;           
            int ObejmyPoTyleZnakow = Znak.SideViews.Count;

            foreach (BlockReference obiekt in Znak.TopViews)
            {
                int ileObejmNaZnak = Clamps(obiekt, txts);
                calkowitaObejma += ileObejmNaZnak * ObejmyPoTyleZnakow;

            }
            return calkowitaObejma;
        }

        /// <summary>
        /// Adds up side views and top views over all signs and writes one summary line with the
        /// clamp total passed in.
        /// </summary>
        public void sumaObiektow(int obejmy, List<VerticalSign> ListaZnakow, ITextProvider txts) 
        {
            int wszystkieTarcze = 0;
            int wszystkieBelki = 0;

            for (int i = 0; i < ListaZnakow.Count; i++)
            {
                wszystkieTarcze += ListaZnakow[i].SideViews.Count;
                wszystkieBelki += ListaZnakow[i].TopViews.Count;
            }

            ed.WriteMessage(txts.get("IDS_Estimate_summarize") + wszystkieTarcze.ToString() +
            txts.get("IDS_Estimate_summarize_side") + ", " + obejmy.ToString() +
            txts.get("IDS_Estimate_summarize_clamp") + ", " + wszystkieBelki.ToString() + 
            txts.get("IDS_Estimate_summarize_topviews"));
        }

        int Clamps(BlockReference BR, ITextProvider txts)
        {
            // BOM.ini is read again for every top view. A missing file throws from the
            // constructor, which is outside the try below.
            IniFile ini = new IniFile(ZWTraffic.Base.ZWTraffic_App.ConfigsPath+"\\BOM.ini", txts);

            int ile = 2;         
            try
            {
                // A missing section or key makes GetValue return null, and a non-numeric value
                // fails to parse. Either way the exception is swallowed and the default of 2
                // stays.
                ile = int.Parse(ini.GetValue(BR.Name, "NumberOfClamps"));
            }
            catch 
            {
            }
            return ile;
        }


    }
}
