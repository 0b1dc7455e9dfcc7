/*
 * Each LateUpdate copies the target's world rotation, then adds eulerCorrection to the resulting
 * Euler angles.
 */
using UnityEngine;

namespace SylaLio
{
    public class CopyRot : MonoBehaviour
    {

        public Vector3 eulerCorrection;
        public Transform target;

        void Start()
        {
        }

        void LateUpdate()
        {
            if (!target) return;
            transform.rotation = target.rotation;
            transform.eulerAngles += eulerCorrection;
        }
    }
}
