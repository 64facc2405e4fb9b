/*
 * Shares camera row state through a ScriptableObject asset. Its helpers classify a row against the
 * visible window, which runs from TopRow - 1 through BottomRow.
 */
namespace GarraLix {
    using UnityEngine;

    [CreateAssetMenu(fileName = "CameraState", menuName = "Game/CameraStateAsset", order = 1)]
    public class CameraStateAsset : ScriptableObject {
        public int BottomRow;
        public int TopRow;
        public int CurrentRow;

        public int StartRow;

        public int RowsUp;
        public int RowsDown;
        public int MaxRowsOnScreen;

        public bool RowOffScreen(int row) {
            return (row < TopRow - 1) || (row > BottomRow);
        }

        public Direction RowDirection(int row) {
            // Only the top edge decides the direction. Example: with TopRow 5 and BottomRow 20,
            // row 3 is off screen and gives Up, row 4 is on screen and gives Down, and row 25 is
            // off screen and also gives Down.
            return (row >= (TopRow - 1)) ? Direction.Down : Direction.Up;
        }
    }
}
