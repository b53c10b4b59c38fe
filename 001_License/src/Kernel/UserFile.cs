using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Library
{
    public class UserFile
    {
        /// <summary>
        /// Treats path as a file path and creates only its parent directories, walking up until a
        /// directory exists or there is no parent. Returns true if there is nothing to do, and
        /// false on any exception.
        /// </summary>
        public static bool EnsurePathExist(string path)
        {
            try
            {
                string subdir = Path.GetDirectoryName(path);
                if (subdir == null)
                {
                    return true;
                }
                if (Directory.Exists(subdir))
                {
                    return true;
                }
                //go deeper
                EnsurePathExist(Path.GetDirectoryName(subdir));
                //create 
                Directory.CreateDirectory(subdir);
                return true;
            }
            catch
            {
            }
            return false;
        }

        public static List<string> ReadByLines(string path)
        {
            List<string> r = new List<string>();
            if (!File.Exists(path))
            {
                // Returns null, not an empty list, so callers can tell a missing file from an
                // empty one.
                return null;
            }

            using (TextReader reader = File.OpenText(path))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    r.Add(line);
                }
            }
            return r;
        }

        public static Dictionary<string, string> ReadAsCfg(string path, string separator)
        {
            var connFile = ReadByLines(path);
            if (connFile == null)
            {
                return null;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            connFile.ForEach(n => {
                // Splits on the exact separator string. Lines with no separator or more than one
                // are skipped; with "=", "a=b=c" is skipped. Keys and values are not trimmed, and
                // a repeated key keeps its last value.
                string[] tr = n.Split(new[] { separator }, StringSplitOptions.None);
                if (tr != null)
                {
                    if (tr.Length == 2)
                    {
                        result[tr[0]] = tr[1];
                    }
                }
            });

            return result;
        }

        public static bool SaveAsCfg(string path, Dictionary<string, string> cfg, string separator)
        {
            try
            {
                // Nothing is escaped. A key or value containing the separator writes a line that
                // ReadAsCfg will then skip.
                File.WriteAllLines(path,
                    cfg.ToList().Select(s => s.Key + separator + s.Value)
                    , Encoding.UTF8);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string RandomFileName(string localization, string Extension)
        {
            string s = Path.GetRandomFileName();
            // The random extension is replaced; for example, "abcd1234.efg" with "txt" becomes
            // "abcd1234.txt".
            s = Path.ChangeExtension(s, Extension);
            // A backslash is added so "C:\tmp" and "C:\tmp\" give the same result.
            if (!localization.EndsWith("\\"))
            {
                localization += "\\";
            }
            return localization + s;
        }

        public static void AddLine(string path, string v)
        {
            // Creates the file if it is missing and ends the added line with a newline.
            File.AppendAllLines(path, new List<string>() { v });
        }
    }
}
