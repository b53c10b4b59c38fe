/*
 * Abstract base for the vertical-module commands: it checks the license before running the base
 * command's own initialization, and it points help at a Help.chm file under a shared application
 * path. The static License and AppPath must be set before any command runs, because Init calls
 * License and helppath appends to AppPath.
 */
using Library;
using Microsoft.Win32;
using System.Resources;
using ZWLibrary;
using ZWTraffic.Base;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWTraffic
{
    public abstract class ZWTraffic_Vertical_cmd : ZWLibrary.Cmd
    {
        public static string AppPath;
        public static License.ILicense License;

        protected ITextProvider texts;

        public override ErrorStatus Init()
        {
            // The license is checked first, so an inactive license stops the command before any
            // base initialization runs.
            if (License.IsActive() == false)
                return ErrorStatus.LicenseExpired;

            ErrorStatus s = base.Init();

            // Any non-OK status from the base Init is passed back unchanged.
            if (s != ErrorStatus.OK) return s;

            return ErrorStatus.OK;
        }
        public ZWTraffic_Vertical_cmd(ITextProvider texts)
        {
            this.texts = texts;
        }

        public override string helppath() => AppPath + "\\Help.chm";
        /// <summary>
        /// A new help configuration is built on each call, and the topic ID comes from this
        /// command's name.
        /// </summary>
        public override string helpID() => new ZWTraffic_HelpCFG().Get(cmdname());
    }
}
