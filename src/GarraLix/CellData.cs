/*
 * Holds a cell's byte value and position; MoveRowUp decrements the row in this object's own struct
 * copy.
 */
using UnityEngine;

namespace GarraLix
{
	public class CellData : ICellData
    {
		CellPosition _cellPosition;

		public CellPosition Position { get {return _cellPosition; }}
		public byte Value { get; set; }

		public CellData(byte data, CellPosition cellPosition)
		{
			Value = data;
			_cellPosition = cellPosition;
		}

		public void MoveRowUp()
		{
			_cellPosition.Row--;
		}
	}
}
