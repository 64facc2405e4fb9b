namespace GarraLix {
    /// <summary>
    /// Counts the figures of the game being played and keeps the records of games won.
    /// </summary>
    public class AchievmentManager : MonoSingleton<AchievmentManager> {
        public AchievmentStateAsset AchievmentStateAsset;
        public GameStateAsset GameStateAsset;

        /// <summary>
        /// Starts the figures of the new game at zero; the records are kept.
        /// </summary>
        public void AddGamesStarted() {
            AchievmentStateAsset.Pairs = 0;
            AchievmentStateAsset.PairsPerMinute = 0;
            AchievmentStateAsset.Lines = 0;
            AchievmentStateAsset.Hints = 0;
            AchievmentStateAsset.Undos = 0;
            AchievmentStateAsset.DigitsAdded = 0;
        }

        /// <summary>
        /// Counts a pair; the pairs per minute are taken from the play seconds.
        /// </summary>
        public void AddPair(int seconds) {
            AchievmentStateAsset.Pairs++;
            if (seconds > 0) {
                AchievmentStateAsset.PairsPerMinute = AchievmentStateAsset.Pairs * 60 / seconds;
            }
        }

        public void AddLine() {
            AchievmentStateAsset.Lines++;
        }

        public void AddHint() {
            AchievmentStateAsset.Hints++;
        }

        public void AddUndo() {
            AchievmentStateAsset.Undos++;
        }

        public void AddDigitsAdded(int count) {
            AchievmentStateAsset.DigitsAdded += count;
        }

        /// <summary>
        /// Counts the win and keeps the best pairs per minute, the fastest time of the mode
        /// played and the longest game won.
        /// </summary>
        public void Won(int seconds) {
            AchievmentStateAsset.GamesWon++;
            if (AchievmentStateAsset.PairsPerMinute > AchievmentStateAsset.PairsPerMinuteBest) {
                AchievmentStateAsset.PairsPerMinuteBest = AchievmentStateAsset.PairsPerMinute;
            }
            switch (GameStateAsset.GameType) {
                case GameType.Classics:
                    if (seconds < AchievmentStateAsset.ClassicsTime) {
                        AchievmentStateAsset.ClassicsTime = seconds;
                    }
                    break;
                case GameType.Random:
                    if (seconds < AchievmentStateAsset.RandomTime) {
                        AchievmentStateAsset.RandomTime = seconds;
                    }
                    break;
                case GameType.Chaotic:
                    if (seconds < AchievmentStateAsset.ChaoticTime) {
                        AchievmentStateAsset.ChaoticTime = seconds;
                    }
                    break;
            }
            if (seconds > AchievmentStateAsset.MarathonTime) {
                AchievmentStateAsset.MarathonTime = seconds;
            }
        }
    }
}
