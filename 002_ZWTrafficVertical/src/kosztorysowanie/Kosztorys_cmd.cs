/*
 * Implements the Kosztorys command, a cost estimate of vertical signs. After the licence check,
 * the user either selects objects or types the single keyword, which estimates the whole drawing.
 * Kosztorysuj turns the selection into signs with findSigns, sums their clamps with CalculateCosts
 * and prints the totals through sumaObiektow.
 */
using System.Collections.Generic;
using ZWTraffic;
using ZWLibrary;
using Library;
using System.Windows.Forms;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

namespace kosztorysowanie
{
    public class Kosztorys_cmd : ZWTraffic_Vertical_cmd
    {
        public const string _cmdName = "Kosztorys";
        [CommandMethod(_cmdName)]
        public static void Kosztorys()
        {

            Kosztorys_cmd K = new Kosztorys_cmd();
            K.Run();


        }

        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

        /// <summary>
        /// The localized texts come from VTexts, passed to the base class.
        /// </summary>
        Kosztorys_cmd(): base(new ZWTraffic.Vertical.VTexts()) { }

        public override string cmdname() => _cmdName;

        public void Run()
        {

           
            // Nothing is prompted unless the base-class Init reports OK. Otherwise a licence
            // message is shown.
            if (Init() != ErrorStatus.OK)
            {
                MessageBox.Show(texts.get("IDS_LicenseExpired"), "ZWCAD", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            PromptSelectionOptions pso = new PromptSelectionOptions();


            PromptSelectionResult AllSelection = null;

            // Only one keyword is offered. Its display string is added to both the adding and the
            // removal prompt.
            pso.Keywords.Add(texts.get("IDS_Estimate_prompt_default"));

            string keywords;

            keywords = pso.Keywords.GetDisplayString(true);

            pso.MessageForAdding =
                texts.get("IDS_Estimate_prompt_adding")
                + keywords;


            pso.MessageForRemoval =
                texts.get("IDS_Estimate_prompt_removing") +               
                keywords;

            // Typing the keyword runs a full estimate over every object in the drawing from inside
            // this handler, separately from the selection result handled below.
            pso.KeywordInput +=
              delegate (object sender, SelectionTextInputEventArgs e)
              {
                  SelectionSet AllSS = selectAllObjects();
                  Kosztorysuj(AllSS);


              };

            AllSelection = ed.GetSelection(pso);
            
            // A cancelled or empty selection ends the command with no output.
            if (AllSelection.Status != PromptStatus.OK)
                return;

            SelectionSet objects = AllSelection.Value;
            Kosztorysuj(objects);

        }
        /// <summary>
        /// Takes a selection, builds signs from it, adds up ileObejm over all of them and prints
        /// one summary. A null selection only prints the no-objects message.
        /// </summary>
        private void Kosztorysuj(SelectionSet obiekty) 
        {
            CalculateCosts CC = new CalculateCosts();
            findSigns FS = new findSigns();

            if (obiekty == null) { ed.WriteMessage(texts.get("IDS_Estimate_no_objects")); return; }

            List<VerticalSign> ListaZnakow = FS.Znaki(obiekty, texts);

            int Obejmy = 0;

            foreach (VerticalSign Znak in ListaZnakow)
            {
                Obejmy += CC.ileObejm(Znak, texts);
            }
            CC.sumaObiektow(Obejmy, ListaZnakow, texts);

        }
        /// <summary>
        /// Selects every object in the drawing. When nothing is found, the value is null, the
        /// message is written and null is returned.
        /// </summary>
        public SelectionSet selectAllObjects()
        {
            SelectionSet AllSS = ed.SelectAll().Value;

            if (AllSS == null) { ed.WriteMessage(texts.get("IDS_Estimate_no_objects")); }

            return AllSS;
        }
    }
}
