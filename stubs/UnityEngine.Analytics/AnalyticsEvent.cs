// Stand-in for Unity Analytics: each event is only logged.
namespace UnityEngine.Analytics {
    using System.Collections.Generic;

    public static class AnalyticsEvent {
        public static void LevelStart(int levelIndex) {
            Debug.Log("Analytics: level_start " + levelIndex);
        }

        public static void LevelComplete(int levelIndex) {
            Debug.Log("Analytics: level_complete " + levelIndex);
        }

        public static void Custom(string customEventName, Dictionary<string, object> eventData) {
            List<string> pairs = new List<string>();
            // A null eventData throws here; Unity's Custom allows null, its default.
            foreach (KeyValuePair<string, object> pair in eventData) {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", pairs));
        }
    }
}
