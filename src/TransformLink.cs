/*
 * Overloads that start a tween moving a Transform toward a target by handing it to the
 * TransformManager singleton, in world space with LMoveTo or local space with LMoveToLocal.
 * Omitted arguments default to all axes through Vector3Bool.tru, 0.3 s, no delay, easing on and
 * ignoreTimeScale off.
 */
using UnityEngine;

using SylaLio.Transforms;

namespace SylaLio
{
    public static class TransformLink
	{
		/// <summary>
		/// Overloads that take ease right after time move it behind delay and fall through to the
		/// full overload.
		/// </summary>
		public static void LMoveTo(this Transform tr, Vector3 target, float time, bool ease, float delay = 0f, bool ignoreTimeScale = false)
		{
			tr.LMoveTo(target, Vector3Bool.tru, time, delay, ease, ignoreTimeScale);
		}

		public static void LMoveTo(this Transform tr, Vector3 target, Vector3Bool axises, float time, bool ease, float delay = 0f, bool ignoreTimeScale = false)
		{
			tr.LMoveTo(target, axises, time, delay, ease, ignoreTimeScale);
		}

        /// <summary>
        /// The full overloads pass every argument through unchanged, so the manager alone decides
        /// timing and easing.
        /// </summary>
        public static void LMoveTo(this Transform tr, Vector3 target, Vector3Bool axises, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false) { Singleton<TransformManager>.Instance.MoveTo(tr, target, axises, time, delay, ease, ignoreTimeScale); }
        public static void LMoveTo(this Transform tr, Vector3 target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false) { Singleton<TransformManager>.Instance.MoveTo(tr, target, Vector3Bool.tru, time, delay, ease, ignoreTimeScale); }

        public static void LMoveToLocal(this Transform tr, Vector3 target, float time, bool ease, float delay = 0f, bool ignoreTimeScale = false)
        {
            tr.LMoveToLocal(target, Vector3Bool.tru, time, delay, ease, ignoreTimeScale);
        }

        public static void LMoveToLocal(this Transform tr, Vector3 target, Vector3Bool axises, float time, bool ease, float delay = 0f, bool ignoreTimeScale = false)
        {
            tr.LMoveToLocal(target, axises, time, delay, ease, ignoreTimeScale);
        }

        /// <summary>
        /// Same routing as the world forms, but to MoveToLocal.
        /// </summary>
        public static void LMoveToLocal(this Transform tr, Vector3 target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false) { Singleton<TransformManager>.Instance.MoveToLocal(tr, target, Vector3Bool.tru, time, delay, ease, ignoreTimeScale); }
        public static void LMoveToLocal(this Transform tr, Vector3 target, Vector3Bool axises, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false) { Singleton<TransformManager>.Instance.MoveToLocal(tr, target, axises, time, delay, ease, ignoreTimeScale); }
    }
}
