/*
 * Implements the CopySign command. It checks the licence, asks the user to pick one entity and
 * requires that entity to belong to a group that GroupFactory accepts. It then collects the
 * group's members into a VerticalSign through SignFactory and hands that sign to SignDrawer for
 * drawing. The drawing is regenerated at the end.
 */
using kosztorysowanie;
using Library;
using System.Collections.Generic;
using System.Windows.Forms;
using ZWLibrary;
using ZWTraffic;
using ZWTraffic.Vertical;
using ZWTraffic.Vertical.Services;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

namespace Kopiowanie_znaków
{
    public class CopySign_cmd : ZWTraffic_Vertical_cmd
    {
        /// <summary>
        /// The same constant sets both the registered command name and the value returned by
        /// cmdname.
        /// </summary>
        public const string _cmdName = "CopySign";

        [CommandMethod(_cmdName)]
        public static void CopySign()
        {
            CopySign_cmd s = new CopySign_cmd();
            s.Run();
        }
        /// <summary>
        /// Holds the document that was active when the command object was built; Run uses this
        /// document's editor.
        /// </summary>
        Document doc = Application.DocumentManager.MdiActiveDocument;
        BlockTableRecord btr;

        CopySign_cmd() : base(new VTexts()) { }

        public override string cmdname() => _cmdName;

        void Run()
        {

         

            // Run stops here unless the base-class Init reports OK, and shows a licence message.
            if (Init() != ErrorStatus.OK)
            {
                MessageBox.Show(texts.get("IDS_LicenseExpired"), "ZWCAD", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Editor ed = doc.Editor;
            PromptEntityResult per = ed.GetEntity(peo);
            if (per.Status != PromptStatus.OK) return;

            List<BlockReference> TopViews = new List<BlockReference>();

            ObjectIdCollection ids;
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                // Only the first group that contains the picked entity is used. If the entity is
                // in no group, indexing ids[0] throws, and the catch reports an invalid selection.
                ids = GroupReader.GetGroups(per.ObjectId, tr);

                Group gr;
                try
                {
                    gr = GroupFactory.Get(ids[0]);
                }
                catch
                {
                    ed.WriteMessage(texts.get("IDS_CopySign_InvalidSelection_error"));
                    // Returning inside the using block disposes the transaction without a commit,
                    // so it is aborted.
                    return;
                }
                ObjectIdCollection idskopiuj = new ObjectIdCollection(gr.GetAllEntityIds());

                tr.Commit();
            }


            SignFactory VSF = new SignFactory();
            SignDrawer SD = new SignDrawer();

            VerticalSign Znak;

            Group grupa;
            List<Group> listaGrup = new List<Group>();
            // The list of recent groups is empty, so createSign never rejects the pick as a
            // duplicate. A null result, which means no group or an error, skips drawing.
            Znak = VSF.createSign(per.ObjectId, texts, listaGrup, out grupa);
            listaGrup.Add(grupa);
    

            if (Znak != null)  SD.Rysuj(Znak, texts);

            ed.Command("_REGEN");

        }

        /// <summary>
        /// Each read builds a fresh set of options with localized prompt and reject texts.
        /// </summary>
        PromptEntityOptions peo
        {
            get
            {

                PromptEntityOptions peo = new PromptEntityOptions(texts.get("IDS_CopySign_SelectSign_prompt"));
                peo.SetRejectMessage(texts.get("IDS_CopySign_SelectSign_reject_prompt"));

                return peo;
            }
        }
        /// <summary>
        /// The id of the current space in the active document's database.
        /// </summary>
        protected ObjectId space => Application.DocumentManager.MdiActiveDocument.Editor.Document.Database.CurrentSpaceId;

    }
}
