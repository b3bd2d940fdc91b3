// Stand-in for Unity's PlayerPrefs (engine stand-in; kept in "playerprefs.txt" in the save folder).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";

        static string folder;
        static Dictionary<string, object> values = new Dictionary<string, object>();

        // Called by EngineHost.Reset: forget what is in memory and read the folder's file back.
        public static void Load(string saveFolder)
        {
            folder = saveFolder;
            values.Clear();
            string path = Path.Combine(folder, FileName);
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[0]);
                string value = Unescape(parts[2]);
                if (parts[1] == "int")
                {
                    values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (parts[1] == "float")
                {
                    values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    values[key] = value;
                }
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
            Save();
        }

        public static void Save()
        {
            if (folder == null)
            {
                return;
            }
            List<string> keys = new List<string>(values.Keys);
            keys.Sort(string.CompareOrdinal);
            StringBuilder text = new StringBuilder();
            foreach (string key in keys)
            {
                object value = values[key];
                string type = value is int ? "int" : value is float ? "float" : "string";
                string shown = value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : string.Format(CultureInfo.InvariantCulture, "{0}", value);
                text.Append(Escape(key)).Append('\t').Append(type).Append('\t').Append(Escape(shown)).Append('\n');
            }
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, FileName), text.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    c = s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i];
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
