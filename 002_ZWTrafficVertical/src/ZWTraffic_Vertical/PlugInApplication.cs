/*
 * On plug-in load, sets the statics that commands and help depend on: the license, the application
 * path and the help logger. Terminate does nothing.
 */
using ZwSoft.ZwCAD.Runtime;
using ZWTraffic;
using ZWTraffic.Base;

namespace _ZWTraffic_Vertical
{
    public class PlugInApplication : IExtensionApplication
    {
        public void Initialize()
        {
            ZWTraffic_Vertical_cmd.License = new ZWTraffic2026License();
            ZWTraffic_Vertical_cmd.AppPath = ZWTraffic_App.Path;
            ZWTraffic_HelpCFG.Path = ZWTraffic_App.Path;
            ZWTraffic_HelpCFG.Log = new ZWLibrary.Logger_Command();
        }

        public void Terminate()
        {
        }


    }
}
