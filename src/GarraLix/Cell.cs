/*
 * Represents one board cell: its value and position live in a CellData, and its number and help
 * number are shown through views taken from the ResourceManager singleton. Each value change hands
 * the old number view back with PutBack, takes a new one for the new value and gives it the cell
 * position. A nonzero value hides the help number. The constructor always sets NumberView, which
 * Reset, Hide and MoveRowUp rely on.
 */
using UnityEngine;

namespace GarraLix
{
	public class Cell
	{
		ResourceManager _resourceManager;
		ICellData _cellData;

		int _helpValue;
		ICellView _helpView;

		bool _isInitialized;

		public INumberView NumberView { get; private set; }
		public int Column { get { return _cellData.Position.Column; } }
		public int Row { get { return _cellData.Position.Row; } }
		public int Index { get { return _cellData.Position.Index; } }
		public CellPosition Position { get { return _cellData.Position; } }

		public Cell(byte newValue, CellPosition cellPosition)
		{
			_resourceManager = MonoSingleton<ResourceManager>.Instance;
			_cellData = new CellData(newValue, cellPosition);

			UpdateNumberView(newValue);
		}

		public void SetValue(byte newValue)
		{
			UpdateNumberView(newValue);
		}

		private void UpdateNumberView(byte newValue)
		{
			// On the constructor's call there is no view to put back yet; later calls with an
			// unchanged value return early so the view is not swapped.
			if (_isInitialized) {
				if (_cellData.Value == newValue) {
					return;
				}

				NumberView.PutBack();
			}

			_cellData.Value = newValue;

			// Zero counts as empty, so the help number stays visible.
			if (newValue != 0) {
				HideHelpSprite();
			}

			// 普通の数字の表示を更新
			NumberView = _resourceManager.GetNumber(newValue);
			// View にセル位置監視を委譲
			NumberView.SetCellPosition(_cellData.Position);

			_isInitialized = true;
		}

		// リセットを行います
		public void Reset()
		{
			// Unlike SetValue, this always swaps the view, even when the value is already zero.
			_cellData.Value = 0;

			// 現行 View を破棄
			NumberView.PutBack();

			// 普通の数字の表示を更新
			NumberView = _resourceManager.GetNumber(0);
			// View にセル位置監視を委譲
			NumberView.SetCellPosition(_cellData.Position);
		}

		// ヘルプ用番号を隠します
		public void HideHelpSprite()
		{
			if (_helpView != null) {
				_helpValue = 0;

				_helpView.PutBack();
				_helpView = null;
			}
		}

		// ヘルプ用番号を表示します
		public void SetHelpSprite(int value)
		{
			// A fresh cell has _helpValue 0, so SetHelpSprite(0) does nothing.
			if (_helpValue == value) {
				return;
			}

			HideHelpSprite();

			_helpValue = value;
			_helpView = _resourceManager.GetHelpNumber(value);

			// If no view comes back, _helpValue still holds the value, so repeating the call
			// returns early.
			if (_helpView != null) {
				_helpView.Show();

				// View にセル位置監視を委譲
				_helpView.SetCellPosition(_cellData.Position);
			}
		}

		// 番号とヘルプ用番号を隠します
		public void Hide()
		{
			HideHelpSprite();
			NumberView.PutBack();
		}

		// マップが１行上にスライドしました
		public void MoveRowUp()
		{
			// The row drops by one, so the view is repositioned one row higher.
			_cellData.MoveRowUp();
			NumberView.SetCellPosition(_cellData.Position);
		}
	}
}
