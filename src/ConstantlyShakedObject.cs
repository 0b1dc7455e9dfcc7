using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// Jitters the object around the local pose it had when enabled. Disabling stops the shake and
    /// puts the object back on that pose.
    /// </summary>
    public class ConstantlyShakedObject : MonoBehaviour
    {
        /// <summary>
        /// Largest offset in units, per axis.
        /// </summary>
        public float amplitude = 0.02f;
        /// <summary>
        /// Largest tilt in degrees, per axis.
        /// </summary>
        public float angle = 2f;
        /// <summary>
        /// Oscillations per second, roughly.
        /// </summary>
        public float speed = 15f;

        Vector3 restPosition;
        Quaternion restRotation;
        float phase;

        void OnEnable()
        {
            restPosition = transform.localPosition;
            restRotation = transform.localRotation;
            // A random phase keeps several shaken objects out of step.
            phase = Random.Range(0f, 100f);
        }

        void Update()
        {
            float t = Time.time * speed + phase;
            // Two sines of unrelated rates per axis give an irregular, bounded wobble in -1..1.
            Vector3 n = new Vector3(
                (Mathf.Sin(t * 6.1f) + Mathf.Sin(t * 2.3f + 1.7f)) / 2,
                (Mathf.Sin(t * 5.3f + 0.4f) + Mathf.Sin(t * 3.7f + 2.9f)) / 2,
                (Mathf.Sin(t * 6.7f + 2.2f) + Mathf.Sin(t * 2.9f + 0.8f)) / 2);
            transform.localPosition = restPosition + n * amplitude;
            transform.localRotation = restRotation * Quaternion.Euler(n * angle);
        }

        void OnDisable()
        {
            transform.localPosition = restPosition;
            transform.localRotation = restRotation;
        }
    }
}
