using System;
using System.Collections.Generic;
using System.IO;

namespace Utility
{
    /// <summary>
    /// Reads an ini file ("[section]" lines, then "key=value" lines; ';' starts a comment line).
    /// A missing file throws FileNotFoundException from the constructor.
    /// </summary>
    public class IniParser
    {
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IniParser(string path)
        {
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (line.Length > 0 && !line.StartsWith(";") && line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    settings[section + "\n" + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
        }

        /// <summary>
        /// Returns the value, or null when the section or key is not in the file.
        /// </summary>
        public string GetSetting(string section, string key)
        {
            string value;
            return settings.TryGetValue(section + "\n" + key, out value) ? value : null;
        }
    }
}
