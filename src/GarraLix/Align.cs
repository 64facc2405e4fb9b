/*
 * Horizontal alignment choices with explicit hex values: Left 0, Center 1, Right 2.
 */
namespace GarraLix {
    public enum Align {
        Left = 0x0000,
        Center = 0x0001,
        Right = 0x0002
    }
}
