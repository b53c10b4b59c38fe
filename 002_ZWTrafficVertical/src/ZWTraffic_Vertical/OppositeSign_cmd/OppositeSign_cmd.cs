/*
 * Registers a command that checks the license and asks whether to add or replace. It then asks for
 * one entity and passes it, with the chosen mode, to CreateOppositeSign.Create, where true means
 * add and false means replace. The display is regenerated afterward.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZWTraffic.Vertical.OppositeSign;

namespace ZWTraffic.Vertical
{
    public class OppositeSign_cmd : ZWTraffic_Vertical_cmd
    {
        public const string _cmdName = "ZWTraffic:OppositeSign";

        [CommandMethod(_cmdName)]
        public static void OppositeSign()
        {
            OppositeSign_cmd cmd = new OppositeSign_cmd();
            cmd.Run();
        }

        private OppositeSign_cmd() : base(new VTexts())
        {
        }

        // Nazwa, pod ktora widziana jest komenda
        public override string cmdname()
        {
            return _cmdName;
        }

        private void Run()
        {
            // A failed Init ends the command before any prompt appears.
            if (Init() != ErrorStatus.OK)
            {
                System.Windows.Forms.MessageBox.Show(texts.get("IDS_LicenseExpired"), "ZWCAD", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            var doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;

            PromptKeywordOptions pKeyOpts = new PromptKeywordOptions(texts.get("IDS_OppositeSign_Prompt"));
            pKeyOpts.Keywords.Add(texts.get("IDS_Add"));
            pKeyOpts.Keywords.Add(texts.get("IDS_OppositeSign_Replace"));
            // With AllowNone, pressing Enter returns a status other than OK. That skips the
            // selection and goes straight to the regeneration.
            pKeyOpts.AllowNone = true;
            PromptResult pKeyRes = doc.Editor.GetKeywords(pKeyOpts);
            if (pKeyRes.Status == PromptStatus.OK)
            {
                PromptEntityOptions peo = new PromptEntityOptions("\n" + texts.get("IDS_OppositeSign_Choice"));
                PromptEntityResult per = ed.GetEntity(peo);
                if (per.Status != PromptStatus.OK) return;

                // The chosen keyword is compared with the same localized strings that were
                // registered as keywords, so the comparison holds in every language.
                if (pKeyRes.StringResult == texts.get("IDS_OppositeSign_Replace"))
                {
                    try
                    {
                        CreateOppositeSign.Create(per, texts, false);
                    }
                    catch
                    {
                        // Any exception from Create is reported as an invalid selection. The
                        // return also skips the final regeneration.
                        ed.WriteMessage("\n" + texts.get("IDS_CopySign_InvalidSelection_error"));
                        return;
                    }
                }
                else if (pKeyRes.StringResult == texts.get("IDS_Add"))
                {
                    try
                    {
                        CreateOppositeSign.Create(per, texts, true);
                    }
                    catch
                    {
                        ed.WriteMessage("\n" + texts.get("IDS_CopySign_InvalidSelection_error"));
                        return;
                    }
                }
            }
            // Regenerates the drawing so the changes made by Create are shown. It also runs when
            // no keyword was chosen.
            ed.Command("REGEN");

        }
    }
}
