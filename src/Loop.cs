/*
 * Moves between min and max over time seconds and restarts each cycle; delay shifts the phase as a
 * fraction of a cycle. Example: time 2, delay 0.25 and Time.time 1 give 0.75.
 */
using UnityEngine;

namespace SylaLio
{
    public class Loop : MonoBehaviour
    {
        public Vector3Bool affect = Vector3Bool.tru;
        public bool local = true, loopBack;
        public Vector3 min, max;
        public float time = 1f;
        [Range(0f, 1f)] public float delay;

        void Update()
        {
            if (loopBack)
                transform.SetPosition(Vector3.Lerp(min, max, Easer.Ease((Time.time / time + delay) % 1f, EaseFunc.Linear, EaseType.Dome)), affect, local);
            else
                transform.SetPosition(Vector3.Lerp(min, max, (Time.time / time + delay) % 1f), affect, local);
        }
    }
}
