/*
 * Saved settings go through these static methods, each passing its key straight to
 * UnityEngine.PlayerPrefs.
 */
namespace GarraLix {
    /// <summary>
    /// UnityEngine.PlayerPrefs with bools, kept as 0 or 1.
    /// </summary>
    public static class PlayerPrefs {
        public static int GetInt(string key, int defaultValue) {
            return UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
        }

        public static bool GetBool(string key, bool defaultValue = false) {
            // Any stored value but 0, such as 2, reads as true.
            return UnityEngine.PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value) {
            UnityEngine.PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
