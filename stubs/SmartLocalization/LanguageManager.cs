// Stand-in for the Smart Localization plug-in: reads the plain language files
// Languages/Language.<code>.txt (lines "Key=Value", UTF-8) shipped beside the game.
namespace SmartLocalization {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class LanguageManager {
        private static LanguageManager _instance;
        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static LanguageManager Instance {
            get {
                if (_instance == null) {
                    _instance = new LanguageManager();
                    _instance.ChangeLanguage("en");
                }
                return _instance;
            }
        }

        /// <summary>
        /// A language with no file keeps English.
        /// </summary>
        public void ChangeLanguage(string code) {
            string path = FilePath(code);
            if (!File.Exists(path)) {
                path = FilePath("en");
            }
            _texts = new Dictionary<string, string>();
            if (!File.Exists(path)) {
                return;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
                int split = line.IndexOf('=');
                if (split > 0) {
                    _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1);
                }
            }
        }

        /// <summary>
        /// An unknown key returns the key itself.
        /// </summary>
        public string GetTextValue(string key) {
            string value;
            return _texts.TryGetValue(key, out value) ? value : key;
        }

        private static string FilePath(string code) {
            return Path.Combine(AppContext.BaseDirectory, "Languages", "Language." + code + ".txt");
        }
    }
}
