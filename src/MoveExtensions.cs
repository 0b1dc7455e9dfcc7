/*
 * Eased movement helpers for a Transform, in world space or local space. Each public method fixes
 * its target when it is called, then starts a coroutine. That coroutine runs on the transform's
 * first MonoBehaviour, or on the SingletonCoroutineHandler from SingletonManager when there is
 * none. The coroutine waits for the delay, records the start position only then, and moves from
 * there to the target over time seconds with Easer.Ease. Calls that overlap are not cancelled, so
 * each one keeps writing the position every frame.
 */
using System.Collections;
using UnityEngine;

namespace SylaLio
{
    public static class MoveExtensions
    {
        /// <summary>
        /// The target is the current localPosition plus the offset, taken at call time, not after
        /// the delay.
        /// </summary>
        public static void Move(this Transform transform, Vector3 localPosition, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            if (transform.GetComponent<MonoBehaviour>())
            {
                transform.GetComponent<MonoBehaviour>().StartCoroutine(MoveCoroutineLocal(transform, transform.localPosition + localPosition, time, delay, type, func));
            }
            else
            {
                SingletonManager.GetSingle<SingletonCoroutineHandler>().StartCoroutine(MoveCoroutineLocal(transform, transform.localPosition + localPosition, time, delay, type, func));
            }
        }

        public static void MoveRelative(this Transform transform, Vector3 relativeDirection, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            // Turns the offset from the transform's own right, up and forward axes into a
            // world-space offset, using the orientation at call time.
            Vector3 offset = transform.right * relativeDirection.x + transform.forward * relativeDirection.z + transform.up * relativeDirection.y;
            if (transform.GetComponent<MonoBehaviour>())
            {
                transform.GetComponent<MonoBehaviour>().StartCoroutine(MoveCoroutine(transform, transform.position + offset, time, delay, type, func));
            }
            else
            {
                SingletonManager.GetSingle<SingletonCoroutineHandler>().StartCoroutine(MoveCoroutine(transform, transform.position + offset, time, delay, type, func));
            }
        }

        public static void MoveTo(this Transform transform, Vector3 position, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            if (transform.GetComponent<MonoBehaviour>())
            {
                transform.GetComponent<MonoBehaviour>().StartCoroutine(MoveCoroutine(transform, position, time, delay, type, func));
            }
            else
            {
                SingletonManager.GetSingle<SingletonCoroutineHandler>().StartCoroutine(MoveCoroutine(transform, position, time, delay, type, func));
            }
        }

        public static void MoveToLocal(this Transform transform, Vector3 localPosition, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            if (transform.GetComponent<MonoBehaviour>())
            {
                transform.GetComponent<MonoBehaviour>().StartCoroutine(MoveCoroutineLocal(transform, localPosition, time, delay, type, func));
            }
            else
            {
                SingletonManager.GetSingle<SingletonCoroutineHandler>().StartCoroutine(MoveCoroutineLocal(transform, localPosition, time, delay, type, func));
            }
        }

        public static IEnumerator MoveCoroutine(Transform transform, Vector3 pos, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            float t = 0f;
            Vector3 from = transform.position;
            while (t < 1f)
            {
                // Progress moves by deltaTime / time and is clamped, so the last step lands
                // exactly on the target and the loop ends. With a time of 0 the division gives
                // infinity, clamped to 1, and the move finishes in one frame.
                t = Mathf.Clamp01(t + Time.deltaTime / time);
                transform.position = Vector3.Lerp(from, pos, Easer.Ease(t, type, func));
                yield return null;
            }
        }

        public static IEnumerator MoveCoroutineLocal(Transform transform, Vector3 pos, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            float t = 0f;
            Vector3 from = transform.localPosition;
            while (t < 1f)
            {
                t = Mathf.Clamp01(t + Time.deltaTime / time);
                transform.localPosition = Vector3.Lerp(from, pos, Easer.Ease(t, type, func));
                yield return null;
            }
        }
    }
}
