/*
 * A cell with a read-only position, a settable byte value from 0 to 255, and MoveRowUp.
 */
namespace GarraLix {
    public interface ICellData {
        CellPosition Position { get; }
        
        byte Value { get; set; }

        void MoveRowUp();
    }
}
