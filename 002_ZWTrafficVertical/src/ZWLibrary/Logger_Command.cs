/*
 * Writes each logged message to the active drawing's command line, starting it on a new line.
 */
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

namespace ZWLibrary
{
    /// <summary>
    /// prints on the command line
    /// </summary>
    public class Logger_Command : Library.Logger
    {
        public override void Print(string message)
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + message);
        }
    }
}
