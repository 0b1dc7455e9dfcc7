using UnityEngine;

namespace SylaLio
{
    public static class SingletonManager
    {
        /// <summary>
        /// Returns the live T through Singleton&lt;T&gt;.Instance: found in the scene or else made on
        /// a new host GameObject named after T. The host is kept across scene loads.
        /// </summary>
        public static T GetSingle<T>() where T : MonoBehaviour
        {
            T single = Singleton<T>.Instance;
            Object.DontDestroyOnLoad(single.gameObject);
            return single;
        }
    }
}
