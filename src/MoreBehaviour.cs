using UnityEngine;

namespace SylaLio
{
    public class MoreBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Shortcut for transform.position, read only.
        /// </summary>
        public Vector3 position
        {
            get
            {
                return transform.position;
            }
        }
    }
}
