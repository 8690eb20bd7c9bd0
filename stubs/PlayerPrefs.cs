// Stand-in for Unity's PlayerPrefs (UnityEngine): typed key/values kept in the file PlayerPrefs.FilePath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no DeleteKey, no public Save and no getter
    /// overloads that take a default value.
    /// </summary>
    public static class PlayerPrefs
    {
        // One entry a line: kind (int, float, string), a tab, the key, a tab, the value; \ \t \n escaped.
        private static Dictionary<string, KeyValuePair<char, string>> values;
        private static string loadedFrom;
        private static string filePath;

        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        private static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (values != null && loadedFrom == filePath) return values;
                values = new Dictionary<string, KeyValuePair<char, string>>();
                loadedFrom = filePath;
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    foreach (string line in File.ReadAllLines(filePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3 || parts[0].Length != 1) continue;
                        values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                    }
                }
                return values;
            }
        }

        private static void Put(string key, char kind, string value)
        {
            Values[key] = new KeyValuePair<char, string>(kind, value);
            Save();
        }

        private static bool TryGet(string key, char kind, out string value)
        {
            KeyValuePair<char, string> e;
            value = null;
            if (key == null || !Values.TryGetValue(key, out e) || e.Key != kind) return false;
            value = e.Value;
            return true;
        }

        public static void SetInt(string key, int value) { Put(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Put(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Put(key, 's', value ?? ""); }

        // A missing key, or one stored as another kind, gives 0, 0 or "".
        public static int GetInt(string key)
        {
            string s;
            return TryGet(key, 'i', out s) ? int.Parse(s, CultureInfo.InvariantCulture) : 0;
        }

        public static float GetFloat(string key)
        {
            string s;
            return TryGet(key, 'f', out s) ? float.Parse(s, CultureInfo.InvariantCulture) : 0f;
        }

        public static string GetString(string key)
        {
            string s;
            return TryGet(key, 's', out s) ? s : "";
        }

        public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Unity writes prefs to disk on its own schedule or when PlayerPrefs.Save is called. This
        /// stub rewrites the whole file after every Set or DeleteAll. With no FilePath, values are
        /// kept only in memory and are lost when the process ends.
        /// </summary>
        private static void Save()
        {
            if (string.IsNullOrEmpty(filePath)) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> e in Values)
                sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, sb.ToString());
        }

        internal static void ClearCache() { values = null; }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
