namespace GarraLix {
    using UnityEngine;

    [CreateAssetMenu(fileName = "GameState", menuName = "Game/GameStateAsset", order = 1)]
    public class GameStateAsset : ScriptableObject {
        public GameState CurrentState;
        public GameType GameType;
        public bool HasLoad;
        public bool NoAds;
        public bool ShowAdsButton;
        public int PairsCount;
        /// <summary>
        /// Never null: GUIManager prints it every second in every state, before any game starts.
        /// </summary>
        public Timer GameTimer = new Timer();
    }
}
