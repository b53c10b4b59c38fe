/*
 * Picks the active settings by trying three sources in order: XData on the drawing's model space,
 * then a defaults INI file in the configs folder, then built-in defaults. A null result from a
 * reader moves on to the next source.
 */
using System;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using Library;
using ZWTraffic.Base;

namespace ZWTraffic.Vertical
{
    public class CurrentSettings:Settings
    {
        public CurrentSettings()
        {
            _config = (new DrawingSettingsReader()).Settings;
            if (_config != null)
                return;

            string configFilePath = ZWTraffic_App.ConfigsPath + "\\ZWTrafficDefaults.ini";

            _config = (new FileSettingsReader(configFilePath)).Settings;
            if (_config != null)
                return;

            _config = (new DefaultSettings()).Settings;
        }


    }


    class DrawingSettingsReader
    {
        public Config Settings {
            get {
                Config config = new Config("Settings");

                // A null buffer means the drawing carries no settings, which sends the constructor
                // on to the file reader.
                ResultBuffer resultBuffer = XData.Get(new Blocks().ModelSpace(), "Drogi");

                if (resultBuffer == null)
                {
                    return null;
                }


                foreach (var keyValue in resultBuffer.AsArray())
                {
                    string[] splitString = keyValue.Value.ToString().Split("=".ToCharArray());

                    // Each entry must split into exactly two parts: "a=b" is kept, while "a" and
                    // "a=b=c" are skipped.
                    if (splitString.Length != 2) continue;

                    config.Add(splitString[0], splitString[1]);
                }

                // A buffer with no valid pairs still returns an empty non-null Config, so the
                // drawing settings win and neither fallback is tried.
                return config;

            }
        }
    }
}
