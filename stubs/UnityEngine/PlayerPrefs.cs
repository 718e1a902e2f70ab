// Stand-in for Unity's UnityEngine.PlayerPrefs (engine host program; not rebuilt, plain working replacement).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Saved in the file named by UNITY_PLAYERPREFS (default "playerprefs.txt"), one
    /// "key TAB type TAB value" line per entry (type int, float or string; tab, newline and
    /// backslash escaped). Read at first use after Host.Reset, rewritten on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        sealed class Entry { public string type; public string value; }
        /// <summary>
        /// There is no DeleteKey or DeleteAll here, unlike Unity, so a key stays in the file once
        /// set. A Set with another type replaces the entry, and the Get for the old type then
        /// returns the default.
        /// </summary>
        static Dictionary<string, Entry> entries;

        internal static string FilePath { get { return Settings.Get("UNITY_PLAYERPREFS", "playerprefs.txt"); } }
        internal static void Reset() { entries = null; }

        static Dictionary<string, Entry> Entries()
        {
            if (entries != null) return entries;
            entries = new Dictionary<string, Entry>();
            if (!File.Exists(FilePath)) return entries;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                entries[Unescape(parts[0])] = new Entry { type = parts[1], value = Unescape(parts[2]) };
            }
            return entries;
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }
        static string Unescape(string s)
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

        static void Set(string key, string type, string value)
        {
            Entries()[key] = new Entry { type = type, value = value };
            Save();
        }
        static string Get(string key, string type)
        {
            Entry e;
            return Entries().TryGetValue(key, out e) && e.type == type ? e.value : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key, "string");
            return v ?? defaultValue;
        }

        public static bool HasKey(string key) { return Entries().ContainsKey(key); }

        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, Entry> e in Entries())
                b.Append(Escape(e.Key)).Append('\t').Append(e.Value.type).Append('\t').Append(Escape(e.Value.value)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, b.ToString());
        }
    }
}
