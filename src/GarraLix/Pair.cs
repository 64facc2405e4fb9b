namespace GarraLix {
    /// <summary>
    /// Two cell indices on the board, First before Second in reading order.
    /// </summary>
    public class Pair {
        public int First { get; private set; }
        public int Second { get; private set; }

        public Pair(int first, int second) {
            First = first;
            Second = second;
        }
    }
}
