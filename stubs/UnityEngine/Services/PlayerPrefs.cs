// Stand-in for the Unity engine: PlayerPrefs, kept in a file in Application.persistentDataPath,
// a line a key: the key, its kind (i or s) and its value, tab-separated, with \t \n \\ escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, object> all
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(file)) return prefs;
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string k = unescape(p[0]), v = unescape(p[2]);
                    if (p[1] == "i") prefs[k] = int.Parse(v, CultureInfo.InvariantCulture);
                    else prefs[k] = v;
                }
                return prefs;
            }
        }

        /// <summary>
        /// Each SetInt or SetString rewrites the whole file at once, where Unity keeps changes in
        /// memory until Save is called or the app quits.
        /// </summary>
        static void set(string key, object value) { all[key] = value; Save(); }
        static T get<T>(string key, T fallback) { return all.TryGetValue(key, out object v) && v is T ? (T)v : fallback; }

        public static void SetInt(string key, int value) { set(key, value); }
        public static void SetString(string key, string value) { set(key, value ?? ""); }
        public static int GetInt(string key) { return get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return get(key, defaultValue); }
        public static string GetString(string key) { return get(key, ""); }
        public static bool HasKey(string key) { return all.ContainsKey(key); }

        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in all)
            {
                string kind = kv.Value is int ? "i" : "s";
                string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(escape(kv.Key)).Append('\t').Append(kind).Append('\t').Append(escape(v)).Append('\n');
            }
            File.WriteAllText(file, b.ToString(), Encoding.UTF8);
        }

        static string escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
    }
}
