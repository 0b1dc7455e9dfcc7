/*
 * Sends named messages to the target as it enters or leaves a distance band around this object,
 * and on every frame while it stays in or out. Start records the starting side and can announce
 * it. LateUpdate then picks one of the four messages per frame and skips blank names.
 */
using UnityEngine;

namespace SylaLio
{
    public class SendMessageByDistance : MoreBehaviour
    {
        [Tooltip("if set, SendMessage(string) will be called on target")]
        public string onExit;
        [Tooltip("if set, SendMessage(string) will be called on target")]
        public string onEnter;
        [Tooltip("if set, SendMessage(string) will be called on target")]
        public string onStayIn;
        [Tooltip("if set, SendMessage(string) will be called on target")]
        public string onStayOut;

        public float minRange;
        public float maxRange = 1f;

        bool inZone;

        public bool ignoreAtInit = true;

        public Transform target;

        void Start()
        {
            // With ignoreAtInit set, Start only records the side, and the first LateUpdate sends a
            // stay message.
            inZone = isInZone;
            if (!ignoreAtInit)
            {
                if (inZone)
                {
                    // DontRequireReceiver means a target without a matching method raises no
                    // error.
                    if (!string.IsNullOrWhiteSpace(onEnter))
                        target.SendMessage(onEnter, SendMessageOptions.DontRequireReceiver);
                }
                else if (!string.IsNullOrWhiteSpace(onExit))
                    target.SendMessage(onExit, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// The distance is the magnitude of ToLocalPoint(target.position). Bounds are strict, so
        /// with minRange 0 a target exactly at that point counts as outside.
        /// </summary>
        public bool isInZone => this.ToLocalPoint(target.position).magnitude > minRange && this.ToLocalPoint(target.position).magnitude < maxRange;

        void LateUpdate()
        {
            // Enter and exit are sent only on the frame the side changes; the frames after that
            // send stay messages.
            if (inZone != isInZone)
            {
                inZone = isInZone;
                if (inZone)
                {
                    if (!string.IsNullOrWhiteSpace(onEnter))
                        target.SendMessage(onEnter, SendMessageOptions.DontRequireReceiver);
                }
                else if (!string.IsNullOrWhiteSpace(onExit))
                    target.SendMessage(onExit, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                if (inZone)
                {
                    if (!string.IsNullOrWhiteSpace(onStayIn))
                        target.SendMessage(onStayIn, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(onStayOut))
                        target.SendMessage(onStayOut, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

    }
}
