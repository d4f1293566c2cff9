using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MILEDEX.OSAccess
{
    /// <summary>
    /// A parsed ini file: "[Section]" lines and "key=value" lines. Keys before the first section
    /// belong to the section "". Names compare without case, as in Windows ini files.
    /// </summary>
    public class IniFile
    {
        private readonly Dictionary<string, Dictionary<string, string>> sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public IniFile(string path)
        {
            using (StreamReader sr = new StreamReader(path))
                Read(sr);
        }

        public IniFile(StreamReader reader)
        {
            Read(reader);
        }

        private void Read(StreamReader reader)
        {
            Dictionary<string, string> current = Section("");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    current = Section(line.Substring(1, line.Length - 2).Trim());
                else if (eq > 0)
                    current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        private Dictionary<string, string> Section(string name)
        {
            if (!sections.ContainsKey(name))
                sections[name] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return sections[name];
        }

        /// <summary>The value of key in any section (the first found), or null.</summary>
        public string GetValue(string key)
        {
            foreach (Dictionary<string, string> s in sections.Values)
                if (s.ContainsKey(key))
                    return s[key];
            return null;
        }

        /// <summary>The value of key in section, or null.</summary>
        public string GetValue(string section, string key)
        {
            Dictionary<string, string> s;
            string value;
            return sections.TryGetValue(section, out s) && s.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Invariant number; a missing key throws.</summary>
        public double GetDouble(string section, string key)
        {
            return double.Parse(sections[section][key], CultureInfo.InvariantCulture);
        }
    }
}
