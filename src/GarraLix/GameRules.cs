namespace GarraLix {
    /// <summary>
    /// What a game mode allows; only the tutorial (Help) boards can neither add nor shuffle.
    /// </summary>
    public class GameRules {
        public GameType Type { get; private set; }

        public bool CanAddCells {
            get { return Type != GameType.Help; }
        }

        public bool CanShuffle {
            get { return Type != GameType.Help; }
        }

        public GameRules(GameType type) {
            Type = type;
        }
    }
}
