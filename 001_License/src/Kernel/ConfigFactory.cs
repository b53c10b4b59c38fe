using System;
using System.Collections.Generic;
using System.Linq;

namespace Library
{
    /// <summary>
    /// Builds Configs from INI-like lines. "[name]" opens a section, "key=value" adds to the open
    /// section, and ";" starts a comment.
    /// </summary>
    public class ConfigFactory
    {
        private List<string> content;

        private Configs _configs;
        private Config _active;

        public ConfigFactory(List<string> content)
        {
            this.content = content;
            _configs = new Configs();
            read();
        }

        /// <summary>
        /// Each header closes the previous section before opening its own. The final call is
        /// needed, or the last section would be lost.
        /// </summary>
        void read()
        {
            foreach (var item in content)
            {
                string line = removeTrashes(item);
                if (string.IsNullOrEmpty(line)){
                    continue;
                }
                if (isHeader(line)){
                    finishLastConfig();
                    createNewConfig(line);
                } else {
                    addParam(line);
                }
            }
            finishLastConfig();
        }

        /// <summary>
        /// A line is a header when it has both brackets and its first "[" comes before its first
        /// "]". Text outside the brackets is allowed.
        /// </summary>
        bool isHeader(string l)
        {
            l = l.ToUpper();
            if (l.IndexOf("[") < 0)
            {
                return false;
            }
            if (l.IndexOf("]") < 0)
            {
                return false;
            }
            if (l.IndexOf("[") > l.IndexOf("]"))
            {
                return false;
            }

            return true;
        }

        void addParam(string l)
        {
            // Empty pieces are dropped. So "key=" and "=value" give one piece and are ignored, and
            // "a=b=c" keeps the value "b=c".
            string[] results = l.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Parameters that appear before the first header have no section and are dropped.
            if(results.Length <2 || _active == null)
            {
                return;
            }
            List<string> leftovers = results.ToList();
            leftovers.RemoveAt(0);
            string right = String.Join("=", leftovers);
            right = right.Trim();
            _active.Add(results[0].Trim(), right);
        }
        void createNewConfig(string l)
        {
            int firstStringPosition = l.IndexOf("[");
            int lastStringPosition = l.IndexOf("]");

            // The name is the text between the first "[" and the first "]". For example, "[Db] x"
            // gives "Db".
            string fName = l.Substring(firstStringPosition + 1, lastStringPosition - firstStringPosition - 1);
            _active = new Config(fName);
            
        }
        void finishLastConfig()
        {
            if (_active == null)
            {
                return;
            }
            _configs.Add(_active);
            _active = null;
        }

        string removeTrashes(string line)
        {
            // Everything from the first ";" on is cut, even inside a value. For example, "pwd=a;b"
            // gives "a".
            if (line.Contains(";"))
            {
                int pos = line.IndexOf(";", StringComparison.InvariantCultureIgnoreCase);
                if (pos >= 0)
                {
                    line = line.Substring(0, pos);
                }

            }
            line = line.Trim();
            return line;
        }
        /// <summary>
        /// Collects configurations by header name
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public Configs Get(string header)
        {
            return _configs.Get(header);
        }
        public Configs Get()
        {
            return _configs;
        }
    }
}
