/*
 * Copies the target's local position and rotation onto this transform in LateUpdate, also in the
 * editor, and again from OnPreRender. pos and rot stay true because nothing sets them.
 */
using UnityEngine;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class CopyLocal : MoreBehaviour
    {
        bool pos = true;
        bool rot = true;
        public Transform target;

        void Start()
        {
        }

        void LateUpdate()
        {
            if (!target) return;
            if (pos)
                transform.localPosition = target.localPosition;
            if (rot)
                transform.localRotation = target.localRotation;
        }
        void OnPreRender()
        {
            LateUpdate();
        }
    }
}
