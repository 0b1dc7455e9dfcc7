using System.Collections;
using UnityEngine;

namespace SylaLio
{
    public static class gameObjects
    {
        /// <summary>
        /// Only the first T on each object is switched. The method then recurses into every child,
        /// inactive children included.
        /// </summary>
        public static void EnableRecursive<T>(this GameObject gameObject, bool enable) where T: MonoBehaviour
        {
            if ( gameObject.GetComponent<T>() != null )
            {
                gameObject.GetComponent<T>().enabled = enable;
            }

            foreach ( Transform child in gameObject.transform ) 
            {
                child.gameObject.EnableRecursive<T>(enable);
            }
        }

        /// <summary>
        /// Clones the object under the same parent, with the same local pose, as its last
        /// sibling. The copy keeps the original's active state; callers name it and set it
        /// active themselves.
        /// </summary>
        public static GameObject Duplicate(this GameObject gameObject)
        {
            return Object.Instantiate(gameObject, gameObject.transform.parent);
        }

        /// <summary>
        /// Applies SetActive(active) after delay seconds of scaled time, on the
        /// SingletonCoroutineHandler, so it still happens if this object has no running
        /// MonoBehaviour. A delay of 0 or less applies it now.
        /// </summary>
        public static void SetActive(this GameObject gameObject, bool active, float delay)
        {
            if (delay <= 0)
            {
                gameObject.SetActive(active);
                return;
            }

            SingletonManager.GetSingle<SingletonCoroutineHandler>().StartCoroutine(SetActiveLater(gameObject, active, delay));
        }

        static IEnumerator SetActiveLater(GameObject gameObject, bool active, float delay)
        {
            yield return new WaitForSeconds(delay);
            // The object may have been destroyed meanwhile.
            if (gameObject)
            {
                gameObject.SetActive(active);
            }
        }
    }
}
