/*
 * Clickable sprite bound to a board cell. A click raises OnSelect with the cell as sender, and a
 * drag scrolls the camera the same way BackgroundView does. Clicks are ignored until SetCell gives
 * the button a cell. The camera manager is looked up on every enable, and the BoxCollider is
 * fetched on first use and cached.
 */
namespace GarraLix {
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(BoxCollider))]
    public class SpriteButton : BaseView, IDragHandler, IPointerClickHandler {
        // EVENTS
        public event EventHandler OnSelect = (c, e) => { };
        /// <summary>
        /// Both events start with an empty handler, so Invoke works even when nothing has
        /// subscribed.
        /// </summary>
        public event EventHandler OnDraging = (c, e) => { };

        // CELLVIEW
        private Cell _cell;

        public void OnEnable() {
            _cameraManager = MonoSingleton<CameraManager>.Instance;
        }

        public void SetCell(Cell cell) {
            _cell = cell;
        }

        private BoxCollider _collider;
        /// <summary>
        /// new hides the inherited member of the same name, so code typed as SpriteButton gets the
        /// cached BoxCollider.
        /// </summary>
        public new BoxCollider collider {
            get {
                if (_collider == null) {
                    _collider = GameObject.GetComponent<BoxCollider>();
                }
                return _collider;
            }
        }

        private SpriteBaseView _selectionObject;

        protected CameraManager _cameraManager;

        public void OnDrag(PointerEventData eventData) {
            _cameraManager.OnSwipe(-eventData.delta.y);
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (_cell != null) {
                OnSelect.Invoke(_cell, EventArgs.Empty);
            }
        }
    }
}
