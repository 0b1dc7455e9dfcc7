/*
 * Once the followed object drifts farther than distanceThreshold, waits 0.1 s, then eases from the
 * current position onto the followed one over time seconds, optionally copying its rotation. The
 * moving flag allows one run at a time.
 */
using System.Collections;
using UnityEngine;

namespace SylaLio
{
    public class FollowOnDistance : MonoBehaviour
    {
        public Transform followed;
        float y;
        public float time = 1f;
        public bool copyRot;
        public bool yOnly;
        public float distanceThreshold = 1f;
        bool moving;

        public Vector3EaseType easeType3;
        public Vector3EaseFunc easeFunc3;


        void Start()
        {
            y = transform.localPosition.y;
        }

        void Update()
        {
            if (followed && !moving && Vector3.Distance(transform.position, followed.position) > distanceThreshold)
            {
                Debug.Log("Should Follow");
                StartCoroutine(Follow(0.1f));
            }
        }

        IEnumerator Follow(float delay = 0)
        {
            // Set before the first yield, so the next Update already sees it and starts no second
            // run.
            moving = true;
            yield return new WaitForSeconds(delay);
            float t = 0f;
            Vector3 start = transform.position;

            while (t < 1f)
            {
                t = Mathf.Clamp01(t + Time.deltaTime / time);
                if (followed != null)
                {
                    // start is fixed but the end point is read every frame, so a moving target is
                    // still reached at t = 1.
                    transform.position = start.Lerp(followed.position, Easer.Ease(t, easeType3, easeFunc3));
                    if (copyRot)
                    {
                        transform.rotation = followed.rotation;
                        if (yOnly)
                        {
                            // Keeps only the yaw of the copied rotation.
                            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
                        }
                    }
                }
                yield return null;
            }
            moving = false;
        }
    }
}
