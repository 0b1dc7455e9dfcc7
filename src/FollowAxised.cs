/*
 * Uses the same approach-then-snap as a plain follow. Each write goes through SetPosition with the
 * targetValues mask and false, while the lerp reads the full current position.
 */
using UnityEngine;

namespace SylaLio
{
    public class FollowAxised : MonoBehaviour
    {
        public Transform followed;
        public float lerpTime = 1f;
        public float threshold = 0.001f;
        public Vector3Bool targetValues;

        void LateUpdate()
        {
            if (followed != null)
                if (Vector3.Distance(transform.position, followed.position) < threshold)
                    transform.SetPosition(followed.position, targetValues, false);
                else
                    transform.SetPosition(Vector3.Lerp(transform.position, followed.position, lerpTime * Time.deltaTime), targetValues, false);
        }
    }
}
