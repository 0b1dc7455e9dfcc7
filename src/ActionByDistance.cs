/*
 * Raises UnityEvents as the target crosses into or out of a distance band around this object, and
 * on every frame it stays in or out. Start records the starting side and fires enter or exit only
 * when ignoreAtInit is off. After that, LateUpdate fires one of the four events per frame.
 */
using UnityEngine;

namespace SylaLio
{
    public class ActionByDistance : MoreBehaviour
    {
        public unityEvent onExit;
        public unityEvent onEnter;
        public unityEvent onStayIn;
        public unityEvent onStayOut;

        [Tooltip("distance in local space")]
        public float minRange;
        [Tooltip("distance in local space")]
        public float maxRange = 1f;

        bool inZone;

        public bool ignoreAtInit = true;

        public Transform target;

        void Start()
        {
            inZone = isInZone;
            if (!ignoreAtInit)
            {
                if (inZone) onEnter.Invoke();
                else onExit.Invoke();
            }
        }

        /// <summary>
        /// Bounds are strict: a distance exactly equal to minRange or maxRange counts as outside.
        /// </summary>
        public bool isInZone => this.ToLocalPoint(target.position).Gap(transform.localPosition).magnitude > minRange && this.ToLocalPoint(target.position).Gap(transform.localPosition).magnitude < maxRange;

        void LateUpdate()
        {
            if (inZone != isInZone)
            {
                inZone = isInZone;
                if (inZone) onEnter.Invoke();
                else onExit.Invoke();
            }
            else
            {
                if (inZone) onStayIn.Invoke();
                else onStayOut.Invoke();
            }
        }
    }
}
