// Stand-in for Unity's event system: the drag and click handler interfaces and the pointer data
// the host hands them.
namespace UnityEngine.EventSystems {
    public interface IDragHandler {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerClickHandler {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData {
        public Vector2 delta;

        public PointerEventData() {
        }
    }
}
