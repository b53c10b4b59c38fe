using System;
using System.Collections.Generic;
using System.Linq;

namespace Library
{
    /// <summary>
    /// A named set of string key/value pairs taken from one section of an INI-style file. Keys are
    /// case-sensitive.
    /// </summary>
    public class Config
    {
        public string Name;
        protected Dictionary<string, string> _cfg { get; private set; }

        public int Count { get { return _cfg.Count; } }
        private static Config _nullConfig;
        public Config(string name)
        {
            Name = name;
            _cfg = new Dictionary<string, string>();
        }
        /// <summary>
        /// Created on first use and then shared, so anything added to it is seen by every caller of
        /// NullConfig.
        /// </summary>
        public static Config NullConfig
        {
            get
            {
                if (_nullConfig == null)
                {
                    _nullConfig = new Config("");
                }
                return _nullConfig;
            }
        }
        /// <summary>
        /// A section that was read but held no parameters also counts as not initialized.
        /// </summary>
        public bool IsInitialized()
        {
            if (_cfg == null)
            {
                return false;
            }
            else if (_cfg.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// toggles have existence of the param
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool Has(string param)
        {
            return _cfg.ContainsKey(param);
        }

        /// <summary>
        /// Parses param as string; if parameter not found will return empty string
        /// 
        /// does parameters exsit?
        /// is it empty string?
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AsString(string param)
        {
            try
            {
                if (!Has(param))
                {
                    return "";
                }
                string result = _cfg[param];
                // A stored null or empty value reads the same as a missing key.
                if (string.IsNullOrEmpty(result))
                {
                    return "";
                }
                return result;
            }
            catch (Exception)
            {
                return "";
            }
        }

        public double AsDouble(string param, double defval = 0.0)
        {
            string s = AsString(param);
            double result = 0;
            // The decimal separator is fixed to "." so "1.5" parses the same whatever the machine
            // culture is.
            System.Globalization.NumberFormatInfo dotDecimalSeperator = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." };
            // A missing, empty or unparsable value yields defval.
            if (!double.TryParse(s, System.Globalization.NumberStyles.Any, dotDecimalSeperator, out result))
            {
                return defval;
            }
            return result;
        }

        public void Add(string key, string val)
        {
            // The indexer overwrites, so when a key repeats the last value wins.
            _cfg[key] = val;
        }
    }
}
