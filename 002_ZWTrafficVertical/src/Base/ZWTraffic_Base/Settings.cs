using System.Linq;
using Library;

namespace ZWTraffic.Base
{
    /// <summary>
    /// settings of a drawing
    /// </summary>
    public class Settings
    {
        protected Config _config;

        public double DWGScale => _config.AsDouble("DWGScale", 1);
    }

    /// <summary>
    /// [Settings] of a config file, null when there are none
    /// </summary>
    public class FileSettingsReader
    {
        string _path;

        public FileSettingsReader(string path)
        {
            _path = path;
        }

        public Config Settings => new Config_Reader(_path).Configs.Get("Settings").FirstOrDefault();
    }

    public class DefaultSettings
    {
        public Config Settings
        {
            get
            {
                Config config = new Config("Settings");
                config.Add("DWGScale", "1");
                return config;
            }
        }
    }
}
