/*
 * Extension helpers for Transform and MonoBehaviour: axis shortcuts, conversions between world
 * space and the parent's space, a yaw-only look, resets, per-axis setters and a timed copy. The
 * MonoBehaviour overloads forward to the Transform ones, and every space conversion treats a root
 * object's world space as its local space.
 */
using UnityEngine;
namespace SylaLio
{
    public static class TransformExtensions
    {
        /// <summary>
        /// World-space axes of the transform; the backward, left and down forms are the negated
        /// forward, right and up axes.
        /// </summary>
        public static Vector3 forward(this MonoBehaviour mb) { return mb.transform.forward; }
        public static Vector3 backward(this MonoBehaviour mb) { return -mb.transform.forward; }

        public static Vector3 right(this MonoBehaviour mb) { return mb.transform.right; }
        public static Vector3 left(this MonoBehaviour mb) { return -mb.transform.right; }

        public static Vector3 up(this MonoBehaviour mb) { return mb.transform.up; }
        public static Vector3 down(this MonoBehaviour mb) { return -mb.transform.up; }

        /// <summary>
        /// Expresses the world axis in the parent's space, the frame that localPosition and
        /// localRotation use.
        /// </summary>
        public static Vector3 forwardLocal(this MonoBehaviour mb) { return mb.ToLocalDirection(mb.transform.forward); }
        public static Vector3 backwardLocal(this MonoBehaviour mb) { return mb.ToLocalDirection(-mb.transform.forward); }

        public static Vector3 rightLocal(this MonoBehaviour mb) { return mb.ToLocalDirection(mb.transform.right); }
        public static Vector3 leftLocal(this MonoBehaviour mb) { return mb.ToLocalDirection(-mb.transform.right); }

        public static Vector3 upLocal(this MonoBehaviour mb) { return mb.ToLocalDirection(mb.transform.up); }
        public static Vector3 downLocal(this MonoBehaviour mb) { return mb.ToLocalDirection(-mb.transform.up); }

        /// <summary>
        /// Maps a world point into the parent's space; with no parent the point comes back
        /// unchanged.
        /// </summary>
        public static Vector3 ToLocalPoint(this Transform mb, Vector3 point) { return (mb.parent == null) ? point : mb.parent.InverseTransformPoint(point); }
        public static Vector3 ToLocalPoint(this MonoBehaviour mb, Vector3 point) { return mb.transform.ToLocalPoint(point); }

        /// <summary>
        /// Direction conversion ignores the parent's scale, while ToLocalVector applies it: under
        /// an unrotated parent scaled by 2, (2,0,0) stays (2,0,0) here but becomes (1,0,0) there.
        /// </summary>
        public static Vector3 ToLocalDirection(this Transform mb, Vector3 point) { return (mb.parent == null) ? point : mb.parent.InverseTransformDirection(point); }
        public static Vector3 ToLocalDirection(this MonoBehaviour mb, Vector3 point) { return mb.transform.ToLocalDirection(point); }

        public static Vector3 ToLocalVector(this Transform mb, Vector3 point) { return (mb.parent == null) ? point : mb.parent.InverseTransformVector(point); }
        public static Vector3 ToLocalVector(this MonoBehaviour mb, Vector3 point) { return mb.transform.ToLocalVector(point); }

        /// <summary>
        /// The ToWorld forms undo the matching ToLocal forms through the parent's forward
        /// transforms.
        /// </summary>
        public static Vector3 ToWorldPoint(this Transform mb, Vector3 point) { return (mb.parent == null) ? point : mb.parent.TransformPoint(point); }
        public static Vector3 ToWorldPoint(this MonoBehaviour mb, Vector3 point) { return mb.transform.ToWorldPoint(point); }

        public static Vector3 ToWorldDirection(this Transform mb, Vector3 point) { return (mb.parent == null) ? point : mb.parent.TransformDirection(point); }
        public static Vector3 ToWorldDirection(this MonoBehaviour mb, Vector3 point) { return mb.transform.ToWorldDirection(point); }

        public static Vector3 ToWorldVector(this Transform mb, Vector3 point) { return (mb.parent == null) ? point : mb.parent.TransformVector(point); }
        public static Vector3 ToWorldVector(this MonoBehaviour mb, Vector3 point) { return mb.transform.ToWorldVector(point); }


        public static void LookHorizontal(this Transform transform, Transform target) { transform.LookHorizontal(target.position); }
        public static void LookHorizontal(this Transform transform, Vector3 target)
        {
            // Flattening the target to the transform's own height leaves only a yaw, and the pitch
            // and roll euler angles are kept.
            target.y = transform.position.y;
            var ang = transform.position.DirectionTo(target).normalized.ToAngle();
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, ang, transform.eulerAngles.z);
        }


        /// <summary>
        /// Position is zeroed in world space, while rotation and scale are reset in local space.
        /// </summary>
        public static void ResetTransformation(this Transform transform)
        {
            transform.position = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = new Vector3(1, 1, 1);
        }

        public static void ResetPosition(this Transform transform) => transform.position = Vector3.zero;
        public static void ResetRotation(this Transform transform) => transform.localRotation = Quaternion.identity;
        public static void ResetScale(this Transform transform) => transform.localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// A direct cast, so it throws InvalidCastException for a Transform that is not a
        /// RectTransform.
        /// </summary>
        public static RectTransform ToRect(this Transform transform) => (RectTransform)transform;
        public static RectTransform ToRect(this MonoBehaviour mb) => mb.transform.ToRect();

        public static void CopyTransform(this Transform transform, Transform target)
        {
            transform.position = target.position;
            transform.rotation = target.rotation;
            // Scale is copied from local scale to local scale, so it matches visually only when
            // both parents scale alike.
            transform.localScale = target.localScale;
        }

        public static void CopyTransform(this Transform transform, Transform target, float time, float delay = 0)
        {
            // Starts three tweens with the same time, delay and InOut ease; rotation heads for the
            // target's world euler angles.
            transform.ReRot(target.eulerAngles, time, delay, EaseType.InOut, EaseFunc.Quard);
            transform.MoveTo(target.position, time, delay, EaseType.InOut, EaseFunc.Quard);
            transform.ReScale(target.localScale, time, delay, EaseType.InOut, EaseFunc.Quard);
        }

        public static void SetScale(this Transform t, float scale) { t.localScale = scale * Vector3.one; }
        /// <summary>
        /// Axes flagged in b take the vector's component, and the rest keep the current local
        /// scale.
        /// </summary>
        public static void SetScale(this Transform t, Vector3 vector, Vector3Bool b) { t.localScale = new Vector3(b.x ? vector.x : t.localScale.x, b.y ? vector.y : t.localScale.y, b.z ? vector.z : t.localScale.z); }
        /// <summary>
        /// For example, scale 2 with x and z flagged turns (1,3,1) into (2,3,2).
        /// </summary>
        public static void SetScale(this Transform t, float scale, Vector3Bool b) { t.localScale = new Vector3(b.x ? scale : t.localScale.x, b.y ? scale : t.localScale.y, b.z ? scale : t.localScale.z); }
        /// <summary>
        /// local picks localPosition or world position; flagged axes take the vector and the others
        /// keep their value. The next overload does the same with its arguments in another order.
        /// </summary>
        public static void SetPosition(this Transform t, Vector3 vector, Vector3Bool b, bool local = false) { if (local) t.localPosition = new Vector3(b.x ? vector.x : t.localPosition.x, b.y ? vector.y : t.localPosition.y, b.z ? vector.z : t.localPosition.z); else t.position = new Vector3(b.x ? vector.x : t.position.x, b.y ? vector.y : t.position.y, b.z ? vector.z : t.position.z); }
        public static void SetPosition(this Transform t, Vector3 vector, bool local, Vector3Bool b) { if (local) t.localPosition = new Vector3(b.x ? vector.x : t.localPosition.x, b.y ? vector.y : t.localPosition.y, b.z ? vector.z : t.localPosition.z); else t.position = new Vector3(b.x ? vector.x : t.position.x, b.y ? vector.y : t.position.y, b.z ? vector.z : t.position.z); }
        /// <summary>
        /// World space only, with the three flags passed separately.
        /// </summary>
        public static void SetPosition(this Transform t, Vector3 vector, bool x, bool y, bool z) { t.position = new Vector3(x ? vector.x : t.position.x, y ? vector.y : t.position.y, z ? vector.z : t.position.z); }

        /// <summary>
        /// Each sets one world-space coordinate and keeps the other two.
        /// </summary>
        public static void SetPosX(this Transform t, float val) { t.position = new Vector3(val, t.position.y, t.position.z); }
        public static void SetPosY(this Transform t, float val) { t.position = new Vector3(t.position.x, val, t.position.z); }
        public static void SetPosZ(this Transform t, float val) { t.position = new Vector3(t.position.x, t.position.y, val); }
    }
}
