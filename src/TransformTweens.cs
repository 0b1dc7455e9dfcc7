using System.Collections;
using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// Eased scale and rotation tweens run as coroutines, the same way as MoveExtensions: on the
    /// transform's own MonoBehaviour if it has one, otherwise on the SingletonCoroutineHandler.
    /// Each reads its start after the delay, and nothing cancels an earlier tween on the same
    /// transform.
    /// </summary>
    public static class TransformTweens
    {
        /// <summary>
        /// Tweens localScale to scale.
        /// </summary>
        public static void ReScale(this Transform transform, Vector3 scale, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            Run(transform, ReScaleCoroutine(transform, scale, time, delay, type, func));
        }

        /// <summary>
        /// Tweens eulerAngles to eulerAngles, each axis the short way round.
        /// </summary>
        public static void ReRot(this Transform transform, Vector3 eulerAngles, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            Run(transform, ReRotCoroutine(transform, eulerAngles, false, time, delay, type, func));
        }

        /// <summary>
        /// Tweens localEulerAngles to eulerAngles, each axis the short way round.
        /// </summary>
        public static void ReRotLocal(this Transform transform, Vector3 eulerAngles, float time = 0.3f, float delay = 0f, EaseType type = EaseType.InOut, EaseFunc func = EaseFunc.Quard)
        {
            Run(transform, ReRotCoroutine(transform, eulerAngles, true, time, delay, type, func));
        }

        /// <summary>
        /// Adds amount times the eased factor to localScale, then puts back the scale it started
        /// from. With Cloche or Dome the offset swells and fades: (0, -.5, 0) halves the height at
        /// the peak.
        /// </summary>
        public static void Bump(this Transform transform, Vector3 amount, float time = 0.3f, float delay = 0f, EaseType type = EaseType.Cloche, EaseFunc func = EaseFunc.Quard)
        {
            Run(transform, BumpCoroutine(transform, amount, false, time, delay, type, func));
        }

        /// <summary>
        /// Squash and stretch: the height grows by ratio of the scale, the width and depth shrink by
        /// ratio times squeeze, then the scale it started from comes back. A negative ratio
        /// squashes. squeeze .5 keeps the volume about constant.
        /// </summary>
        public static void BumpSqueezed(this Transform transform, float ratio, float squeeze = .5f, float time = .15f, float delay = 0f, EaseFunc func = EaseFunc.Quard, EaseType type = EaseType.Cloche)
        {
            Run(transform, BumpCoroutine(transform, new Vector3(-ratio * squeeze, ratio, -ratio * squeeze), true, time, delay, type, func));
        }

        static void Run(Transform transform, IEnumerator routine)
        {
            if (transform.GetComponent<MonoBehaviour>())
            {
                transform.GetComponent<MonoBehaviour>().StartCoroutine(routine);
            }
            else
            {
                SingletonManager.GetSingle<SingletonCoroutineHandler>().StartCoroutine(routine);
            }
        }

        static IEnumerator ReScaleCoroutine(Transform transform, Vector3 scale, float time, float delay, EaseType type, EaseFunc func)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            float t = 0f;
            Vector3 from = transform.localScale;
            while (t < 1f)
            {
                // As in MoveExtensions, the clamp ends t at exactly 1 and a time of 0 finishes on
                // the first frame.
                t = Mathf.Clamp01(t + Time.deltaTime / time);
                transform.localScale = Vector3.Lerp(from, scale, Easer.Ease(t, type, func));
                yield return null;
            }
        }

        static IEnumerator ReRotCoroutine(Transform transform, Vector3 eulerAngles, bool local, float time, float delay, EaseType type, EaseFunc func)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            float t = 0f;
            Vector3 from = local ? transform.localEulerAngles : transform.eulerAngles;
            // EulersGap folds each axis into [-180, 180], so 350 to 10 turns by 20, not by -340.
            Vector3 to = from + utils.EulersGap(from, eulerAngles);
            while (t < 1f)
            {
                t = Mathf.Clamp01(t + Time.deltaTime / time);
                Vector3 e = Vector3.Lerp(from, to, Easer.Ease(t, type, func));
                if (local)
                    transform.localEulerAngles = e;
                else
                    transform.eulerAngles = e;
                yield return null;
            }
        }

        /// <summary>
        /// relative scales amount by the rest scale per axis.
        /// </summary>
        static IEnumerator BumpCoroutine(Transform transform, Vector3 amount, bool relative, float time, float delay, EaseType type, EaseFunc func)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            float t = 0f;
            Vector3 rest = transform.localScale;
            if (relative)
                amount = new Vector3(amount.x * rest.x, amount.y * rest.y, amount.z * rest.z);
            while (t < 1f)
            {
                t = Mathf.Clamp01(t + Time.deltaTime / time);
                transform.localScale = rest + amount * Easer.Ease(t, type, func);
                yield return null;
            }
            // In, Out and InOut end at rest + amount, so the rest is written back in every case.
            transform.localScale = rest;
        }
    }
}
