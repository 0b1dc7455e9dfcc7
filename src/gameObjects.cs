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
    }
}
