/*
 * Four directions with explicit values 0 to 3, in up, down, left, right order.
 */
namespace GarraLix {
    public enum Direction {
        Up = 0,
        Down = 1,
        Left = 2,
        Right = 3
    }
}
