/*
 * Arrow sprite whose direction is fixed in the inspector and whose row is assigned at run time
 * through SetRow.
 */
namespace GarraLix {
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class SpriteArrow : SpriteBaseView {
        [SerializeField] private Direction _direction;

        public Direction Direction { get { return _direction; } }
        public int Row { get; private set; }

        public void SetRow(int row) {
            Row = row;
        }
    }
}
