/*
 * Holds the player's running achievement counters and best times as a ScriptableObject asset.
 * SaveManager copies every field to and from its serialized achievement container on load and
 * save.
 */
namespace GarraLix {
    using UnityEngine;

    [CreateAssetMenu(fileName = "AchievmentState", menuName = "Game/AchievmentStateAsset", order = 1)]
    public class AchievmentStateAsset : ScriptableObject {
        public int Pairs;
        public int PairsPerMinute;
        public int PairsPerMinuteBest;
        public int Lines;
        public int Hints;
        public int Undos;
        public int DigitsAdded;
        public int GamesWon;
        public int MarathonTime;
        /// <summary>
        /// The three best-time fields start at 9999999, the same default SaveManager writes for a
        /// fresh save or a missing legacy key.
        /// </summary>
        public int ClassicsTime = 9999999;
        public int RandomTime = 9999999;
        public int ChaoticTime = 9999999;
    }
}
