/*
 * Pairs a game type, fixed at construction, with longest and fastest Timer values that can be set
 * later.
 */
namespace GarraLix {
    public class TimeContainer {
        private readonly GameType _gameType;

        public TimeContainer(GameType type) {
            _gameType = type;
        }

        public Timer LongestTime { get; set; }
        public Timer FastestTime { get; set; }
        public GameType GameType { get { return _gameType; } }
    }
}
