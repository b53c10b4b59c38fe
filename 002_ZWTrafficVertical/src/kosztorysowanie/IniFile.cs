/*
 * Reads a simple INI file into memory once and answers section and key lookups from that copy.
 * Lookups match section and key names exactly, including case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Library;

namespace kosztorysowanie
{
    public class IniFile // odczyt i wyszukiwanie w pliku ini struktury
    {
        private readonly Dictionary<string, Dictionary<string, string>> _data = new Dictionary<string, Dictionary<string, string>>();

        public IniFile(string filePath, ITextProvider txts) => Load(filePath, txts);

        /// <summary>
        /// Throws FileNotFoundException with a localized message when the file is absent.
        /// </summary>
        private void Load(string filePath, ITextProvider txts)
        {
            if (!File.Exists(filePath)) throw new FileNotFoundException(txts.get("IDS_Estimate_no_INI_file"));

            string currentSection = null;

            foreach (string line in File.ReadAllLines(filePath))
            {
                string trimmed = line.Trim();

                // Detekcja sekcji
                if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                {
                    currentSection = trimmed.Substring(1, trimmed.Length - 2);
                    // A repeated section header starts that section over, which drops the keys
                    // read under its earlier copy.
                    _data[currentSection] = new Dictionary<string, string>();
                    continue;
                }

                // Parsowanie klucza-wartości
                if (!string.IsNullOrEmpty(trimmed) && currentSection != null)
                {
                    // The split happens only at the first '=', so "a=b=c" stores key "a" with
                    // value "b=c". A repeated key keeps its last value.
                    string[] parts = trimmed.Split(new[] { '=' }, 2);
                    if (parts.Length == 2)
                    {
                        _data[currentSection][parts[0].Trim()] = parts[1].Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown section or key, never throwing.
        /// </summary>
        public string GetValue(string section, string key)
        {

            return _data.ContainsKey(section) && _data[section].ContainsKey(key) ? _data[section][key] : null;
        }
    }
}
