using System.Linq;
using Library;

namespace ZWTraffic.Base
{
    /// <summary>
    /// help topics of the commands, from [Help] of Help.ini beside the plug-in
    /// </summary>
    public class ZWTraffic_HelpCFG
    {
        public static string Path;
        public static Logger Log;

        public string Get(string cmdname)
        {
            Config help = new Config_Reader(Path + "\\Help.ini").Configs.Get("Help").FirstOrDefault() ?? Config.NullConfig;
            string topic = help.AsString(cmdname);
            if (topic.Length == 0)
            {
                Log.Print("No help topic for " + cmdname);
            }
            return topic;
        }
    }
}
