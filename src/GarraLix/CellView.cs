/*
 * Places a sprite view at a grid cell's position.
 */
using DG.Tweening;

namespace GarraLix
{
    public class CellView : SpriteBaseView, ICellView
    {
        //-------------------------------------------------------------------------
        public void SetCellPosition(CellPosition pos)
        {
            // This resolves to SpriteBaseView's Position, so the cell's z is replaced by the
            // current Layer.
            Position = pos.Vector3;
        }

        //-------------------------------------------------------------------------

    }
}
