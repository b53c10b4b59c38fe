using ZwSoft.ZwCAD.Runtime;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

namespace ZWLibrary
{
    /// <summary>
    /// base of every command
    /// </summary>
    public abstract class Cmd
    {
        /// <summary>
        /// name of the command
        /// </summary>
        public abstract string cmdname();

        /// <summary>
        /// path to help file
        /// </summary>
        public abstract string helppath();

        /// <summary>
        /// help topic id of the command
        /// </summary>
        public abstract string helpID();

        /// <summary>
        /// OK when there is an active drawing to work on
        /// </summary>
        public virtual ErrorStatus Init()
        {
            if (Application.DocumentManager.MdiActiveDocument == null)
            {
                return ErrorStatus.NoDocument;
            }
            return ErrorStatus.OK;
        }
    }
}
