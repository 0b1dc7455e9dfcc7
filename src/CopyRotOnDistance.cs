/*
 * Eases this rotation toward the target's rotation plus eulerCorrection whenever the target's
 * forward has drifted past threshold since the last turn.
 */
using System.Collections;
using UnityEngine;

namespace SylaLio
{
    public class CopyRotOnDistance : MonoBehaviour
    {

        public Vector3 eulerCorrection;
        public Transform target;
        [Range(0f, 2f)]
        public float threshold = 0.1f;
        /// <summary>
        /// Starts at zero, one unit away from any forward, so the first LateUpdate with a target
        /// starts a turn.
        /// </summary>
        Vector3 fwd;
        public float time = 0.3f;

        void Start()
        {
        }

        void LateUpdate()
        {
            if (!target) return;
            // Forwards are unit vectors, so the 0–2 range covers every angle; 0.1 is about 5.7
            // degrees.
            if (Vector3.Distance(fwd, target.forward) > threshold)
            {
                // A new turn replaces a running one, so only one coroutine writes the rotation.
                StopAllCoroutines();
                StartCoroutine(Rerot());
                fwd = target.forward;
            }
        }

        IEnumerator Rerot()
        {
            float t = 0f;
            var from = transform.rotation;
            while (t < 1f)
            {
                t = Mathf.Clamp01(t + Time.deltaTime / time);
                transform.rotation = Quaternion.Slerp(from, target.rotation * Quaternion.Euler(eulerCorrection), Easer.Ease(t, EaseType.InOut, EaseFunc.Quart));
                yield return null;
            }
        }
    }
}
