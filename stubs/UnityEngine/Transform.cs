// Stand-in for Unity's Transform: a parent, children, and a world position that is the parent's
// position plus the local one (rotation and scale do not move children here).
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Setting the parent keeps the world position, as Unity does.
        /// </summary>
        public Transform parent {
            get { return _parent; }
            set {
                Vector3 world = position;
                if (_parent != null) {
                    _parent.Children.Remove(this);
                }
                _parent = value;
                if (_parent != null) {
                    _parent.Children.Add(this);
                }
                position = world;
            }
        }

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
    }
}
