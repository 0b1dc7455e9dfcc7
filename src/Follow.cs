/*
 * Eases toward the followed transform each LateUpdate, then snaps onto it once within threshold.
 */
using UnityEngine;

namespace SylaLio
{
    public class Follow : MonoBehaviour
    {
        public Transform followed;
        float y;
        public float lerpTime = 1f;
        public float threshold = 0.001f;
        void Start()
        {
            y = transform.localPosition.y;
        }

        void LateUpdate()
        {
            // Each Lerp covers lerpTime × deltaTime of the remaining gap: at 60 fps and lerpTime
            // 1, that is about 1.7% per frame.
            if (followed != null)
                if (Vector3.Distance(transform.position, followed.position) < threshold)
                    transform.position = followed.position;
                else
                    transform.position = Vector3.Lerp(transform.position, followed.position, lerpTime * Time.deltaTime);
        }
    }
}
