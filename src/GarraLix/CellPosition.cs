/*
 * A cell's column and row on a nine-column board, with its flat index and drawing point.
 */
using UnityEngine;

namespace GarraLix
{
	public struct CellPosition
    {
		// セルの列
		public int Column;
		// セルの行
		public int Row;
		// セルのインデックス
		public int Index { get { return (Row * 9) + Column; } }
		// セルのワールド座標
		public Vector3 Vector3 { get { return ToWorldCoord(Column, Row); } }

		public static Vector3 ToWorldCoord(int c, int r)
		{
			float s = 185;                          // selection height

			// Column 4 gives x = -740 + 740 = 0, so columns 0 to 8 run from -740 to 740; row 2
			// gives y = -370.
			float x = -s * 4.0f + c * s;
			float y = -r * s;                       // y = 0  +/-  r * selection height

			return new Vector3(x, y, 0);
		}

		public static Vector3 ToWorldCoord(CellPosition pos)
		{
			return ToWorldCoord(pos.Column, pos.Row);
		}

		public CellPosition(int c, int r)
		{
			Column = c;
			Row = r;
		}
	}
}
