using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// Copy position and rotation from target in editor and in Play mode
    /// </summary>
    [ExecuteInEditMode]
    public class CopyWorld : MoreBehaviour
    {
        bool pos = true;
        bool rot = true;
        public Transform target;

        void Start()
        {

        }
        /// <summary>
        /// apply changes every frame
        /// </summary>
        void LateUpdate()
        {
            // Runs in the editor too, so the object snaps to the target while editing.
            if (!target) return;
            if (pos)
                transform.position = target.position;
            if (rot)
                transform.rotation = target.rotation;
        }

        /// <summary>
        /// OnPreRender fires only on an object with a camera. There it repeats the copy just before
        /// rendering.
        /// </summary>
        void OnPreRender()
        {
            LateUpdate();
        }
    }
}
