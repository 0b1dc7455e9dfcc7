/*
 * Keeps a static, horizontal heading that follows the main camera only in steps, so other code can
 * read it through the static properties. Start registers the instance and runs one update.
 * LateUpdate re-aims only when the flattened camera forward has moved past distanceThreshold.
 */
using UnityEngine;

namespace SylaLio
{
    public class ApproximateCamDirection : MonoBehaviour
    {
        public static ApproximateCamDirection camDir;
        Vector3 registeredPos;

        public float distanceThreshold = 0.1f;

        /// <summary>
        /// With no registered instance, these return fixed defaults instead.
        /// </summary>
        public static Vector3 dir => camDir ? camDir.transform.eulerAngles : Vector3.zero;
        public static Vector3 right => camDir ? camDir.transform.right : Vector3.right;
        public static Vector3 forward => camDir ? camDir.transform.forward : Vector3.forward;
        public static Vector3 camPos => camDir ? Camera.main.transform.position : Vector3.zero;

        void Start()
        {
            camDir = this;
            // Zero lies a unit length from any heading, so the first LateUpdate takes the camera's.
            registeredPos = Vector3.zero;
            LateUpdate();
        }

        void LateUpdate()
        {
            if (Camera.main == null) return;
            transform.position = Vector3.zero;
            Vector3 newTargetPos = Camera.main.transform.forward;
            newTargetPos.y = 0;
            newTargetPos = newTargetPos.normalized;
            // Both vectors are unit length, so the default 0.1 equals a turn of roughly 5.7
            // degrees.
            if (Vector3.Distance(registeredPos, newTargetPos) > distanceThreshold)
            {
                registeredPos = newTargetPos;
                transform.LookAt(registeredPos);
            }
        }
    }
}
