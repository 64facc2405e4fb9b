/*
 * Player options shared as an asset; SaveManager loads and saves them, and ResourceManager reads
 * Sounds, Vibration and NightMode.
 */
namespace GarraLix {
    using UnityEngine;

    [CreateAssetMenu(fileName = "SettingsState", menuName = "Game/SettingsStateAsset", order = 1)]
    public class SettingsStateAsset : ScriptableObject {
        public bool ShowHints = true;
        public bool NightMode;
        public bool Sounds = true;
        public bool Vibration = true;
        public bool ShowRules = true;
        public bool ShowClock = true;
    }
}
