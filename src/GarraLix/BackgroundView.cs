/*
 * Turns vertical drags on the background into camera scrolls. Each drag event passes the negated
 * vertical pointer delta to the CameraManager singleton, which is looked up once on first enable.
 */
namespace GarraLix {
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class BackgroundView : BaseView, IDragHandler {
        private bool _isInitialized;
        private CameraManager _cameraManager;

        public void OnDrag(PointerEventData eventData) {
            // Negated, so dragging upward sends a negative swipe value.
            _cameraManager.OnSwipe(-eventData.delta.y);
        }

        public void OnEnable() {
            if (!_isInitialized) {
                _cameraManager = MonoSingleton<CameraManager>.Instance;
                _isInitialized = true;
            }
        }
    }
}
