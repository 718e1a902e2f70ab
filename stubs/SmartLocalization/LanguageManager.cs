// Stand-in for the SmartLocalization asset's SmartLocalization.LanguageManager (third-party library; not rebuilt, plain working replacement written from the game's calls).
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    /// <summary>
    /// Holds the strings of one language. ChangeLanguage(code) loads the TextAsset
    /// Resources "Localization/Language.&lt;code&gt;": one key=value per line, "\n" in a value is a line
    /// break, lines starting with # and blank lines are skipped. A singleton, forgotten on
    /// Host.OnReset.
    /// </summary>
    public class LanguageManager
    {
        private static LanguageManager instance;

        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        private string languageCode;

        static LanguageManager()
        {
            Host.OnReset += () => { instance = null; };
        }

        private LanguageManager()
        {
        }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null) instance = new LanguageManager();
                return instance;
            }
        }

        /// <summary>Loads the language; when it has no file, logs an error and keeps the current one.</summary>
        public void ChangeLanguage(string languageCode)
        {
            TextAsset file = Resources.Load<TextAsset>("Localization/Language." + languageCode);
            if (file == null)
            {
                Debug.LogError("SmartLocalization: no language file for \"" + languageCode + "\"");
                return;
            }
            texts.Clear();
            this.languageCode = languageCode;
            foreach (string raw in file.text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
        }

        public bool HasKey(string key)
        {
            return key != null && texts.ContainsKey(key);
        }

        /// <summary>The text of key in the loaded language; null when the key is missing.</summary>
        public string GetTextValue(string key)
        {
            string value;
            return key != null && texts.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>The localized texture Resources "Localization/&lt;code&gt;/&lt;key&gt;" (null if none).</summary>
        public Texture GetTexture(string key)
        {
            if (languageCode == null) return null;
            return Resources.Load<Texture2D>("Localization/" + languageCode + "/" + key);
        }
    }
}
