namespace GarraLix {
    using UnityEngine;

    /// <summary>
    /// Fixed values of the game. The colour pairs hold index 0 for day and 1 for night, except
    /// TextColor, which GUIManager reads the other way round.
    /// </summary>
    public static class GameConstants {
        public static readonly Vector3 DefaultCellScale = new Vector3(1f, 1f, 1f);

        public static readonly Color[] CellsColor = {
            new Color(0.88f, 0.88f, 0.86f, 1f),
            new Color(0.20f, 0.21f, 0.24f, 1f)
        };

        public static readonly Color[] NumbersColor = {
            new Color(0.16f, 0.16f, 0.18f, 1f),
            new Color(0.86f, 0.86f, 0.82f, 1f)
        };

        /// <summary>
        /// The faint old digits shown on struck cells.
        /// </summary>
        public static readonly Color[] HelpColor = {
            new Color(0.16f, 0.16f, 0.18f, 0.25f),
            new Color(0.86f, 0.86f, 0.82f, 0.25f)
        };

        public static readonly Color[] ArrowsColor = {
            new Color(0.90f, 0.45f, 0.10f, 1f),
            new Color(1.00f, 0.62f, 0.25f, 1f)
        };

        public static readonly Color[] BackgroundColor = {
            new Color(0.97f, 0.97f, 0.95f, 1f),
            new Color(0.11f, 0.12f, 0.14f, 1f)
        };

        /// <summary>
        /// Index 0 for night, 1 for day.
        /// </summary>
        public static readonly Color[] TextColor = {
            new Color(0.86f, 0.86f, 0.82f, 1f),
            new Color(0.16f, 0.16f, 0.18f, 1f)
        };

        /// <summary>
        /// The tutorial boards, nine to a row, 0 a struck cell; one for each help page with a
        /// pairing rule. Each clears to empty whichever pair is taken first.
        /// </summary>
        public static readonly byte[][] HelpData = {
            // Equal neighbours: 3 3, 8 8, 1 1, 6 6.
            new byte[] {
                3, 3, 8, 8, 1, 1, 6, 6, 0
            },
            // Neighbours summing to ten: 1 9, 2 8, 3 7, 4 6.
            new byte[] {
                1, 9, 2, 8, 3, 7, 4, 6, 0
            },
            // Across struck cells: 6 4 and 5 5; from a row's end to the next row's start: 3 7.
            new byte[] {
                6, 0, 0, 0, 4, 0, 0, 0, 3,
                7, 0, 5, 0, 0, 0, 5, 0, 0
            },
            // In a column: 2 8, 7 7, 5 5.
            new byte[] {
                0, 2, 0, 0, 7, 0, 0, 5, 0,
                0, 8, 0, 0, 7, 0, 0, 5, 0
            }
        };
    }
}
