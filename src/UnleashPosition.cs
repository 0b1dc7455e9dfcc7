/*
 * On the Unleash message, offsets local position from where it started by curves x and y times
 * distance, over animTime seconds. t is elapsed time divided by animTime and can pass 1 on the
 * last frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace SylaLio
{
    public class UnleashPosition : MonoBehaviour
    {
        public AnimationCurve x;
        public AnimationCurve y;
        public float distance = 1;
        public float animTime = 0.5f;

        void Unleash()
        {
            StartCoroutine(UnleashAnim());
        }

        IEnumerator UnleashAnim()
        {
            float t = 0;
            float time = Time.time;
            Vector3 origin = transform.localPosition;
            while (t < 1)
            {
                t = (Time.time - time) / animTime;
                transform.localPosition = origin + new Vector3(x.Evaluate(t), y.Evaluate(t), 0) * distance;
                yield return null;
            }
        }

    }
}
