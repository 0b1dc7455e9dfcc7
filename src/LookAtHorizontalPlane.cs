/*
 * Aims at the target, staying flat when lockY is set, then adds correction to the local angles;
 * this also runs in the editor. Without a target, it can aim at fixTarget instead.
 */
using UnityEngine;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class LookAtHorizontalPlane : MonoBehaviour
    {
        public Transform target;
        public Vector3 correction, fixTarget;
        public bool lockY = true, lookAtFixTarget = true, fixTargetKeepsLastPos = true;

        void Start()
        {
        }

        void Update()
        {

            if (!target)
            {
                if (lookAtFixTarget)
                {
                    if (lockY)
                        transform.LookHorizontal(fixTarget);
                    else
                        transform.LookAt(fixTarget);
                    transform.localEulerAngles += correction;
                }
                return;
            }

            Vector3 ptarget = target.position;
            // Remembers the target's latest position, so if the target is lost the aim stays on
            // its last spot.
            if (fixTargetKeepsLastPos)
                fixTarget = ptarget;

            if (lockY)
                transform.LookHorizontal(ptarget);
            else
                transform.LookAt(ptarget);
            transform.localEulerAngles += correction;
        }
    }
}
