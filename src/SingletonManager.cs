using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{
    public static class SingletonManager
    {
        static Dictionary<System.Type, MonoBehaviour> singles = new Dictionary<System.Type, MonoBehaviour>();

        /// <summary>
        /// Returns the live T, found in the scene or else made on a new host GameObject named
        /// after T. The host is kept across scene loads.
        /// </summary>
        public static T GetSingle<T>() where T : MonoBehaviour
        {
            MonoBehaviour single;
            // A destroyed entry compares equal to null and is replaced.
            if (!singles.TryGetValue(typeof(T), out single) || single == null)
            {
                single = Object.FindObjectOfType<T>();
                if (single == null)
                {
                    GameObject host = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(host);
                    single = host.AddComponent<T>();
                }

                singles[typeof(T)] = single;
            }

            return (T)single;
        }
    }
}
