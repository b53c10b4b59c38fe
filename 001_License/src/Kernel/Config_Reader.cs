using System.IO;
using System.Linq;

namespace Library
{
    /// <summary>
    /// will read config files from path and store it in memory 
    /// </summary>
    public class Config_Reader
    {
        string configPath;
        public Configs Configs = new Configs();



        /// <summary>
        /// A missing file leaves Configs empty. Errors while reading the file are still thrown.
        /// </summary>
        public Config_Reader(string configPath)
        {
            this.configPath = configPath;
            if (!File.Exists(configPath))
            {
                return;
            }

            string[] lines = File.ReadAllLines(configPath);
            this.Configs = new ConfigFactory(lines.ToList()).Get();
        }
    }
}
