/*
 * On Unleash, swings local z rotation away from its current value by curve z times angle degrees
 * over animTime seconds, keeping x and y.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SylaLio
{
    public class UnleashRotation : MonoBehaviour
    {
        public AnimationCurve z;
        public float angle = 15;
        public float animTime = 0.5f;

        void Unleash()
        {
            StartCoroutine(UnleashAnim());
        }

        IEnumerator UnleashAnim()
        {
            float t = 0;
            float time = Time.time;
            // The start angle is captured once, so each frame's offset is measured from it and not
            // from the previous frame.
            float origin = transform.localEulerAngles.z;
            while (t < 1)
            {
                t = (Time.time - time) / animTime;
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, origin + z.Evaluate(t) * angle);
                yield return null;
            }
        }

    }
}
