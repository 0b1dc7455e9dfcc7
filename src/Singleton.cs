using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// One instance per type. Instance finds the scene's instance, or else creates one on a new
    /// GameObject. A second instance is left in place, but Instance keeps pointing at the first.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                if (instance == null)
                {
                    // Awake registers the new component; the assignment keeps the same one.
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                return instance;
            }
        }

        /// <summary>
        /// True while a registered instance is alive. Never creates one.
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                return instance != null;
            }
        }

        /// <summary>
        /// Makes sure the instance exists.
        /// </summary>
        public static void CallMe()
        {
            _ = Instance;
        }

        /// <summary>
        /// The first instance registers itself. A later one is not destroyed and goes on running.
        /// </summary>
        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }
        }
    }
}
