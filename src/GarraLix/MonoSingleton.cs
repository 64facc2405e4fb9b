namespace GarraLix {
    using UnityEngine;

    /// <summary>
    /// Be aware this will not prevent a non singleton constructor
    ///   such as `T myT = new T();`
    /// To prevent that, add `protected T () {}` to your singleton class.
    /// 
    /// As a note, this is made as MonoBehaviour because we need Coroutines.
    /// </summary>


    public abstract class MonoSingleton<T> : BaseView where T : MonoSingleton<T> {
        private static T _instance;

        /// <summary>
        /// Finds the scene instance the first time; if none exists, it creates a new GameObject
        /// holding the component.
        /// </summary>
        public static T Instance {
            get {
                if (MonoSingleton<T>._instance == null) {
                    MonoSingleton<T>._instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
                    if (MonoSingleton<T>._instance == null) {
                        MonoSingleton<T>._instance = new GameObject("Temp Instance of " + typeof(T),
                            new System.Type[1] { typeof(T) }).GetComponent<T>();
                        if (MonoSingleton<T>._instance == null) {
                            Debug.LogError("Problem during the creation of " + typeof(T));
                        }
                    }
                }
                return MonoSingleton<T>._instance;
            }
        }

        public virtual void Initialize() {

        }

        public void Update() {
            // UpdateManager runs only once an instance has been resolved.
            if (MonoSingleton<T>._instance != null) {
                UpdateManager();
            }
        }

        protected virtual void UpdateManager() {

        }
    }
}
