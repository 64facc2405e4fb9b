/*
 * View that is also poolable and is placed by a CellPosition.
 */
namespace GarraLix {
	public interface ICellView : IBaseView, IPoolable {
		void SetCellPosition(CellPosition pos);
	}
}
