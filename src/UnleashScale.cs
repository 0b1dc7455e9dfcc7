/*
 * On Unleash, sets x and y scale to size times curves x and y over animTime seconds, keeping z.
 * Start fills size from the current x scale when it is left at 0. Example: size 2 and a curve
 * value of 1.2 give 2.4.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SylaLio
{
    public class UnleashScale : MonoBehaviour
    {
        public AnimationCurve x;
        public AnimationCurve y;
        public float animTime = 0.5f;
        public float size;

        void Start()
        {
            if (size == 0)
                size = transform.localScale.x;
        }

        void Unleash()
        {
            StartCoroutine(UnleashAnim());
        }

        IEnumerator UnleashAnim()
        {
            float t = 0;
            float time = Time.time;
            while (t < 1)
            {
                t = (Time.time - time) / animTime;
                transform.localScale = new Vector3(x.Evaluate(t) * size, y.Evaluate(t) * size, transform.localScale.z);
                yield return null;
            }
        }
    }
}
