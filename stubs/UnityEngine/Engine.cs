// Stand-in for Unity's player: Time, Input, Screen, Application, Debug and PlayerPrefs, and
// Engine, the few calls through which the host runs frames and sends messages as Unity does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Engine {
        /// <summary>
        /// Advances one frame: Update on every active behaviour, then the keys of this frame go.
        /// </summary>
        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            // Equal to deltaTime here, while Unity's smoothDeltaTime is smoothed over recent
            // frames.
            Time.smoothDeltaTime = deltaTime;
            Send("Update");
            Input.Keys.Clear();
        }

        /// <summary>
        /// Sends a message (OnApplicationFocus, OnApplicationQuit) to every active behaviour.
        /// </summary>
        public static void Send(string message, params object[] args) {
            foreach (GameObject go in GameObject.All.ToArray()) {
                if (go.activeInHierarchy) {
                    foreach (Component c in go.Components.ToArray()) {
                        Behaviour b = c as Behaviour;
                        if (b != null && go.activeInHierarchy) {
                            b.Send(message, args);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys every object, as loading a scene anew does.
        /// </summary>
        public static void Unload() {
            foreach (GameObject go in GameObject.All.ToArray()) {
                Object.Destroy(go);
            }
            Application.QuitRequested = false;
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float smoothDeltaTime;
    }

    public enum KeyCode {
        Escape,
        Menu
    }

    public static class Input {
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();

        /// <summary>
        /// The host presses a key for the next frame.
        /// </summary>
        public static void Press(KeyCode key) {
            Keys.Add(key);
        }

        public static bool GetKeyDown(KeyCode key) {
            return Keys.Contains(key);
        }
    }

    public enum ScreenOrientation {
        Portrait
    }

    public static class Screen {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 420f;
        public static ScreenOrientation orientation;
    }

    public enum RuntimePlatform {
        LinuxPlayer,
        Android
    }

    public enum SystemLanguage {
        Belarusian,
        English,
        German,
        Italian,
        Russian,
        Spanish,
        Ukrainian,
        Unknown
    }

    public static class Application {
        public static bool QuitRequested;

        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host, while Unity reports the platform the
        /// player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>
        /// The save folder: GARRALIX_DATA, else ~/.garralix.
        /// </summary>
        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("GARRALIX_DATA");
                if (string.IsNullOrEmpty(path)) {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".garralix");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The device language, from LANG (ru_RU.UTF-8 gives Russian).
        /// </summary>
        public static SystemLanguage systemLanguage {
            get {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "en").ToLowerInvariant();
                switch (lang.Length < 2 ? lang : lang.Substring(0, 2)) {
                    case "be": return SystemLanguage.Belarusian;
                    case "de": return SystemLanguage.German;
                    case "en": case "c": case "c.": return SystemLanguage.English;
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url) {
            // Only logs the URL, which the tests read from the console, while Unity hands it to
            // the system to open.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit() {
            // Only logs and raises QuitRequested, which Unload clears, while in a built player
            // Unity's Quit ends the application.
            Debug.Log("Application.Quit");
            QuitRequested = true;
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogError(object message) {
            Console.WriteLine("ERROR " + message);
        }
    }

    /// <summary>
    /// Ints kept as key=value lines in PlayerPrefs.txt under persistentDataPath.
    /// </summary>
    public static class PlayerPrefs {
        private static string FileName {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, int> Read() {
            var prefs = new Dictionary<string, int>();
            if (File.Exists(FileName)) {
                foreach (string line in File.ReadAllLines(FileName)) {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0) {
                        prefs[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1), CultureInfo.InvariantCulture);
                    }
                }
            }
            return prefs;
        }

        public static int GetInt(string key, int defaultValue) {
            int value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) {
            // Reads the file anew and writes it back on every SetInt, while Unity keeps values in
            // memory and writes them on Save or on quit.
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
