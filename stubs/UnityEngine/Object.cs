// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// ScriptableObject): objects live in one scene list, messages such as Awake, OnEnable and Update
// are sent by name as Unity sends them, and a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool _destroyed;

        public virtual string name { get; set; }

        internal virtual bool IsDestroyed { get { return _destroyed; } }

        private static bool IsNull(Object o) {
            return ReferenceEquals(o, null) || o.IsDestroyed;
        }

        public static bool operator ==(Object a, Object b) {
            if (IsNull(a) || IsNull(b)) {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// The first component of the type on an object active in the scene.
        /// </summary>
        public static Object FindObjectOfType(Type type) {
            foreach (GameObject go in GameObject.All.ToArray()) {
                if (go.activeInHierarchy) {
                    foreach (Component c in go.Components) {
                        if (type.IsInstanceOfType(c)) {
                            return c;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Every component of the type on objects active in the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            return GameObject.All.ToArray().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.Components.OfType<T>()).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Clones a GameObject with its children at the original's position: each component is
        /// made through its constructor, so field initializers run, then its public and
        /// [SerializeField] fields are copied; Awake and OnEnable follow when the clone is active.
        /// </summary>
        public static Object Instantiate(Object original) {
            // Only a GameObject is cloned here. Given a component, Unity clones its object and
            // returns the matching component of the clone.
            GameObject source = original as GameObject;
            GameObject clone = Clone(source, null);
            clone.name = source.name + "(Clone)";
            clone.transform.position = source.transform.position;
            clone.SetActive(source.activeSelf);
            return clone;
        }

        private static GameObject Clone(GameObject source, Transform parent) {
            GameObject go = new GameObject(source.name, false);
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.Components) {
                if (c is Transform) {
                    continue;
                }
                Component copy = go.AddComponent(c.GetType());
                // Field values are copied as they stand, so a reference into the source's
                // hierarchy still points at the source. Unity redirects such references to the
                // clones and copies only serialized fields.
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) {
                            f.SetValue(copy, f.GetValue(c));
                        }
                    }
                }
            }
            foreach (Transform child in source.transform.Children) {
                Clone(child.gameObject, go.transform).ActiveSelf = child.gameObject.activeSelf;
            }
            return go;
        }

        public static void Destroy(Object obj) {
            if (!(obj is GameObject)) {
                // A component is only marked destroyed and stays in its object's list, so
                // GetComponent and FindObjectsOfType can still return it. Unity removes it at the
                // end of the frame.
                obj._destroyed = true;
                return;
            }
            GameObject go = (GameObject)obj;
            // Objects go at once here, with no OnDisable or OnDestroy, while Unity defers
            // destruction to the end of the frame and sends those messages.
            foreach (Transform child in go.transform.Children.ToArray()) {
                Destroy(child.gameObject);
            }
            go.transform.parent = null;
            go._destroyed = true;
            GameObject.All.Remove(go);
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;

        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) {
        }

        public GameObject(string name, params Type[] components) : this(name, true) {
            foreach (Type type in components) {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool active) {
            this.name = name;
            ActiveSelf = active;
            transform = new Transform();
            transform.gameObject = this;
            Components.Add(transform);
            All.Add(this);
        }

        public bool activeSelf { get { return ActiveSelf; } }

        public bool activeInHierarchy {
            get {
                Transform parent = transform.parent;
                return ActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value) {
            bool was = activeInHierarchy;
            // Deactivating sends nothing here, while Unity sends OnDisable to the behaviours that
            // go inactive.
            ActiveSelf = value;
            if (!was && activeInHierarchy) {
                Enable();
            }
        }

        /// <summary>
        /// Sends Awake (the first time only) and OnEnable to this object and its active children.
        /// </summary>
        internal void Enable() {
            foreach (Component c in Components.ToArray()) {
                Behaviour b = c as Behaviour;
                if (b != null) {
                    b.Enabled();
                }
            }
            foreach (Transform child in transform.Children.ToArray()) {
                if (child.gameObject.ActiveSelf) {
                    child.gameObject.Enable();
                }
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Components.Add(c);
            Behaviour b = c as Behaviour;
            if (b != null && activeInHierarchy) {
                b.Enabled();
            }
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in Components) {
                if (c is T) {
                    return (T)(object)c;
                }
            }
            return default(T);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool IsDestroyed { get { return _destroyed || gameObject.IsDestroyed; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
        private bool _awake;

        internal void Enabled() {
            if (!_awake) {
                _awake = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        /// <summary>
        /// Calls the most derived method of that name, whatever its access, as Unity sends its
        /// messages; a behaviour without one is passed over.
        /// </summary>
        internal void Send(string message, params object[] args) {
            string key = GetType().FullName + "." + message;
            MethodInfo method;
            if (!Methods.TryGetValue(key, out method)) {
                for (Type t = GetType(); t != null && method == null; t = t.BaseType) {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                Methods[key] = method;
            }
            if (method != null) {
                try {
                    method.Invoke(this, args);
                } catch (TargetInvocationException e) {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour {
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        /// <summary>
        /// The type is ignored, while Unity adds the required component whenever this one is added.
        /// </summary>
        public RequireComponent(Type type) {
        }
    }
}
