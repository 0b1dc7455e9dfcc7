/*
 * Extension helpers for Unity's Vector2, Vector3, their integer forms and Transform. They cover
 * conversions between float and integer vectors, axis swizzles, direction vectors, component-wise
 * clamping, remapping, modulo and arithmetic, and a sampled test for whether a point lies near a
 * segment. Most methods work one axis at a time and hand each component to the scalar helpers in
 * maths or to Mathf. Vectors are structs passed by value, so methods that assign to v change only
 * their local copy and return it, and the caller's variable is unchanged unless reassigned.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

namespace SylaLio
{
    public static class VectorsExtensions 
	{
        public static bool HasNAN(this Vector2 v)
        {
            return float.IsNaN(v.x) || float.IsNaN(v.y);
        }
        public static bool HasNAN(this Vector3 v)
        {
            return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z);
        }

        /// <summary>
        /// Casting truncates toward zero, so (1.7, -1.7) becomes (1, -1), while ToRoundedVInt below
        /// would give (2, -2).
        /// </summary>
        public static Vector2Int ToVInt(this Vector2 v)
        {
            return new Vector2Int((int)v.x, (int)v.y);
        }
        public static Vector3Int ToVInt(this Vector3 v)
        {
            return new Vector3Int((int)v.x, (int)v.y, (int)v.z);
        }
        public static Vector2Int ToRoundedVInt(this Vector2 v)
        {
            return new Vector2Int(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
        }
        public static Vector3Int ToRoundedVInt(this Vector3 v)
        {
            return new Vector3Int(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z));
        }

        public static bool IsInLine(this Vector3 pos, Vector3 start, Vector3 end, int resolution)
        {
            // Quick rejection: a point farther from the segment's midpoint than the segment's full
            // length cannot count as near it.
            if ((pos - Vector3.Lerp(start, end, 0.5f)).magnitude > (start - end).magnitude)
        {
            return false;
        }
        // The tolerance is the segment length divided by 1.5 times resolution, and samples are
        // spaced 1/(resolution+1) apart, starting half a step in. Example: start (0,0,0), end
        // (10,0,0) and resolution 4 give a tolerance of 10/6 ≈ 1.67 and samples at t = 0.1, 0.3,
        // 0.5, 0.7, 0.9, that is x = 1, 3, 5, 7, 9. The point pos (4,1,0) is √2 ≈ 1.41 from
        // (3,0,0), so the method returns true. With resolution 0 the tolerance divides by zero and
        // becomes infinite for a non-zero length, so any point passing the first test counts.
        float SensibilityScore = (start - end).magnitude / (resolution*1.5f);
        float SensibilityPass = 1f / (resolution+1);  
 
            for (float pass = SensibilityPass/2; pass < 1; pass += SensibilityPass)
                if ((pos - Vector3.Lerp(start, end, pass)).magnitude < SensibilityScore)
                    return true;
            return false;
        }
        public static bool IsInLine(this Vector2 pos, Vector2 start, Vector2 end, int resolution)
        {
            // Same test as the Vector3 overload, in two dimensions.
            if ((pos - Vector2.Lerp(start, end, 0.5f)).magnitude > (start - end).magnitude)
            {
                return false;
            }
            float SensibilityScore = (start - end).magnitude / (resolution*1.5f);
            float SensibilityPass = 1f / (resolution+1);  
     
                for (float pass = SensibilityPass/2; pass < 1; pass += SensibilityPass)
                    if ((pos - Vector2.Lerp(start, end, pass)).magnitude < SensibilityScore)
                        return true;
            return false;
        }
        
        /// <summary>
        /// Scales before truncating, so a multiplier of 100 keeps two decimals: (1.239, 0.5)
        /// becomes (123, 50). ToV2 and ToV3 below divide by the same multiplier to go back, but
        /// cannot recover what the truncation dropped.
        /// </summary>
        public static Vector2Int ToVInt(this Vector2 v, float multiplicateur)
        {
            return new Vector2Int((int)(v.x* multiplicateur), (int)(v.y * multiplicateur));
        }
        public static Vector3Int ToVInt(this Vector3 v, float multiplicateur)
        {
            return new Vector3Int((int)(v.x * multiplicateur), (int)(v.y * multiplicateur), (int)(v.z * multiplicateur));
        }

        public static Vector2 ToV2(this Vector2Int v, float multiplicateur)
        {
            return new Vector2(v.x *1.0f/ multiplicateur, v.y*1.0f / multiplicateur);
        }
        public static Vector3 ToV3(this Vector3Int v, float multiplicateur)
        {
            return new Vector3(v.x * 1.0f / multiplicateur, v.y * 1.0f / multiplicateur, v.z * 1.0f / multiplicateur);
        }

        /// <summary>
        /// Lifts a 2D point onto the horizontal XZ plane with y set to 0; the Vector3 overload
        /// below drops y to go the other way.
        /// </summary>
        public static Vector3 xz(this Vector2 vector)
        {
            return new Vector3(vector.x, 0, vector.y);
        }
        public static Vector2 xz(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.z);
        }
        /// <summary>
        /// Swizzles reorder components without changing any value.
        /// </summary>
        public static Vector3 xzy(this Vector3 v)
        {
            return new Vector3(v.x, v.z, v.y);
        }
        public static Vector3 yxz(this Vector3 v)
        {
            return new Vector3(v.y, v.x, v.z);
        }
        public static Vector3 zyx(this Vector3 v)
        {
            return new Vector3(v.z, v.y, v.x);
        }

        public static Vector3 Direction(this Vector3 v, Vector3 target)
        {
            return target - v;
        }
        /// <summary>
        /// The difference is a Vector2 widened to Vector3 on return, so z is 0.
        /// </summary>
        public static Vector3 Direction(this Vector2 v, Vector2 target)
        {
            return target - v;
        }
        public static Vector3 Direction(this Transform v, Transform target)
        {
            return target.position - v.position;
        }
        public static Vector3 Direction(this Transform v, Vector3 target)
        {
            return target - v.position;
        }

        /// <summary>
        /// These give the same results as the Direction overloads, except that the Vector2 form
        /// here returns a Vector2.
        /// </summary>
        public static Vector3 DirectionTo(this Vector3 v, Vector3 target)
        {
            return target - v;
        }
        public static Vector2 DirectionTo(this Vector2 v, Vector2 target)
        {
            return target - v;
        }
        public static Vector3 DirectionTo(this Transform v, Transform target)
        {
            return target.position - v.position;
        }
        public static Vector3 DirectionTo(this Transform v, Vector3 target)
        {
            return target - v.position;
        }

        /// <summary>
        /// Converts the normalized vector to an angle with utils, adds degrees, converts back, then
        /// multiplies by the original magnitude to restore the length, so only the direction turns.
        /// </summary>
        public static Vector2 Rotate(this Vector2 v, float degrees)
        {
            float magnitude = v.magnitude;
            return utils.degreeToVector2(utils.Vector2ToDegree(v.normalized,true,true) + degrees, true, true) * magnitude;
        }

        public static Vector3 Abs(this Vector3 v)
        {
            v.x = Mathf.Abs(v.x);
            v.y = Mathf.Abs(v.y);
            v.z = Mathf.Abs(v.z);
            return v;
        }
        public static Vector2 Abs(this Vector2 v)
        {
            v.x = Mathf.Abs(v.x);
            v.y = Mathf.Abs(v.y);
            return v;
        }


        public static Vector3 Clamp01(this Vector3 v)
        {
            v.x = Mathf.Clamp01(v.x);
            v.y = Mathf.Clamp01(v.y);
            v.z = Mathf.Clamp01(v.z);
            return v;
        }
        public static Vector2 Clamp01(this Vector2 v)
        {
            v.x = Mathf.Clamp01(v.x);
            v.y = Mathf.Clamp01(v.y);
            return v;
        }

        public static Vector3 Clamp0X(this Vector3 v, Vector3 Max)
        {
            v.x = Mathf.Clamp(v.x, 0, Max.x);
            v.y = Mathf.Clamp(v.y, 0, Max.y);
            v.z = Mathf.Clamp(v.z, 0, Max.z);
            return v;
        }
        public static Vector2 Clamp0X(this Vector2 v, Vector2 Max)
        {
            v.x = Mathf.Clamp(v.x, 0, Max.x);
            v.y = Mathf.Clamp(v.y, 0, Max.y);
            return v;
        }

        public static Vector3 Clamp(this Vector3 v, Vector3 Min, Vector3 Max)
        {
            v.x = Mathf.Clamp(v.x, Min.x, Max.x);
            v.y = Mathf.Clamp(v.y, Min.y, Max.y);
            v.z = Mathf.Clamp(v.z, Min.z, Max.z);
            return v;
        }
        public static Vector2 Clamp(this Vector2 v, Vector2 Min, Vector2 Max)
        {
            v.x = Mathf.Clamp(v.x, Min.x, Max.x);
            v.y = Mathf.Clamp(v.y, Min.y, Max.y);
            return v;
        }

        /// <summary>
        /// Shrinks or grows the vector to fit the box while keeping its aspect: when one axis
        /// passes a bound, the other axis is scaled by the same ratio. Example: v = (4, 2) with Max
        /// = (2, 5) scales y by 2/4 to 1 and sets x to 2, giving (2, 1). The checks run in a fixed
        /// order (max x, max y, min x, min y), so a later step can move an axis that an earlier
        /// step already set.
        /// </summary>
        public static Vector2 ClampRect(this Vector2 v, Vector2 Min, Vector2 Max)
        {
            if (v.x > Max.x)
            {
                v.y *= Max.x / v.x;
                v.x = Max.x;
            }
            if (v.y > Max.y)
            {
                v.x *= Max.y / v.y;
                v.y = Max.y;
            }
            if (v.x < Min.x)
            {
                // The ratio is taken as absolute so the other axis keeps its sign when a negative
                // component is raised to Min.
                v.y *= maths.Abs(Min.x / v.x);
                v.x = Min.x;
            }
            if (v.y < Min.y)
            {
                v.x *= maths.Abs(Min.y / v.y);
                v.y = Min.y;
            }
            return v;
        }

        /// <summary>
        /// Returns a unit vector only when v is longer than 1; shorter vectors, including zero,
        /// pass through unchanged.
        /// </summary>
        public static Vector3 ClampMagnitude01(this Vector3 v)
        {
            if (v.magnitude > 1)
                return v.normalized;
            return v;
        }
        public static Vector2 ClampMagnitude01(this Vector2 v)
        {
            if (v.magnitude > 1)
                return v.normalized;
            return v;
        }

        public static Vector3 ClampMagnitude0X(this Vector3 v, float max)
        {
            if (v.magnitude > max)
                return v.normalized * max;
            return v;
        }
        public static Vector2 ClampMagnitude0X(this Vector2 v, float max)
        {
            if (v.magnitude > max)
                return v.normalized * max;
            return v;
        }

        /// <summary>
        /// Clamps the size of each component between Min and Max while keeping its sign, so x = -5
        /// with Min 1 and Max 3 becomes -3. Mathf.Sign returns 1 for 0, so a zero component becomes
        /// +Min.
        /// </summary>
        public static Vector3 ClampAbsSigned(this Vector3 v, Vector3 Min, Vector3 Max)
        {
            v.x = Mathf.Sign(v.x) * Mathf.Clamp(Mathf.Abs(v.x), Min.x, Max.x);
            v.y = Mathf.Sign(v.y) * Mathf.Clamp(Mathf.Abs(v.y), Min.y, Max.y);
            v.z = Mathf.Sign(v.z) * Mathf.Clamp(Mathf.Abs(v.z), Min.z, Max.z);
            return v;
        }
        public static Vector2 ClampAbsSigned(this Vector2 v, Vector2 Min, Vector2 Max)
        {
            v.x = Mathf.Sign(v.x) * Mathf.Clamp(Mathf.Abs(v.x), Min.x, Max.x);
            v.y = Mathf.Sign(v.y) * Mathf.Clamp(Mathf.Abs(v.y), Min.y, Max.y);
            return v;
        }

        /// <summary>
        /// Per-axis bounds are Min and Max scaled by the absolute normalized direction, so the
        /// vector's length is held within Min..Max while its direction is kept. Example: v = (3, 4,
        /// 0) with Max 2 has normalized form (0.6, 0.8, 0), so the bounds become (1.2, 1.6, 0) and
        /// the result (1.2, 1.6, 0) has length 2. An axis that is 0 gets bounds of 0 and stays 0.
        /// </summary>
        public static Vector3 ClampAbsSignedNmlzdir(this Vector3 v, float Min, float Max)
        {
            Vector3 MinRef = Abs(v.normalized) * Min;
            Vector3 MaxRef = Abs(v.normalized) * Max;
            v.x = Mathf.Sign(v.x) * Mathf.Clamp(Mathf.Abs(v.x), MinRef.x, MaxRef.x);
            v.y = Mathf.Sign(v.y) * Mathf.Clamp(Mathf.Abs(v.y), MinRef.y, MaxRef.y);
            v.z = Mathf.Sign(v.z) * Mathf.Clamp(Mathf.Abs(v.z), MinRef.z, MaxRef.z);
            return v;
        }
        public static Vector2 ClampAbsSignedNmlzdir(this Vector2 v, float Min, float Max)
        {
            Vector2 MinRef = Abs(v.normalized) * Min;
            Vector2 MaxRef = Abs(v.normalized) * Max;
            v.x = Mathf.Sign(v.x) * Mathf.Clamp(Mathf.Abs(v.x), MinRef.x, MaxRef.x);
            v.y = Mathf.Sign(v.y) * Mathf.Clamp(Mathf.Abs(v.y), MinRef.y, MaxRef.y);
            return v;
        }

        /// <summary>
        /// Each axis is remapped independently through maths.Remap from its [vMin, vMax] range to
        /// [nvMin, nvMax]; the clamped variant below keeps each result within its target range.
        /// </summary>
        public static Vector3 Remap(this Vector3 vector, Vector3 vMin, Vector3 vMax, Vector3 nvMin, Vector3 nvMax)
        {
            return new Vector3(
                 maths.Remap(vector.x, vMin.x, vMax.x, nvMin.x, nvMax.x),
                 maths.Remap(vector.y, vMin.y, vMax.y, nvMin.y, nvMax.y),
                 maths.Remap(vector.z, vMin.z, vMax.z, nvMin.z, nvMax.z));
        }
        public static Vector3 RemapClamped(this Vector3 vector, Vector3 vMin, Vector3 vMax, Vector3 nvMin, Vector3 nvMax)
        {
            return new Vector3(
                 maths.RemapClamped(vector.x, vMin.x, vMax.x, nvMin.x, nvMax.x),
                 maths.RemapClamped(vector.y, vMin.y, vMax.y, nvMin.y, nvMax.y),
                 maths.RemapClamped(vector.z, vMin.z, vMax.z, nvMin.z, nvMax.z));
        }
        public static Vector2 Remap(this Vector2 vector, Vector2 vMin, Vector2 vMax, Vector2 nvMin, Vector2 nvMax)
        {
            return new Vector2(
                     maths.Remap(vector.x, vMin.x, vMax.x, nvMin.x, nvMax.x),
                     maths.Remap(vector.y, vMin.y, vMax.y, nvMin.y, nvMax.y));
        }
        public static Vector2 RemapClamped(this Vector2 vector, Vector2 vMin, Vector2 vMax, Vector2 nvMin, Vector2 nvMax)
        {
            return new Vector2(
                 maths.RemapClamped(vector.x, vMin.x, vMax.x, nvMin.x, nvMax.x),
                 maths.RemapClamped(vector.y, vMin.y, vMax.y, nvMin.y, nvMax.y));
        }

        /// <summary>
        /// t is given per axis, so each component can blend at its own rate; values of t outside
        /// 0..1 are clamped by Mathf.Lerp.
        /// </summary>
        public static Vector3 Lerp(this Vector3 a, Vector3 b, Vector3 t)
        {
            return new Vector3(Mathf.Lerp(a.x, b.x, t.x), Mathf.Lerp(a.y, b.y, t.y), Mathf.Lerp(a.z, b.z, t.z));
        }
        /// <summary>
        /// Unlike the Vector3 form, this one is not an extension and must be called as
        /// VectorsExtensions.Lerp.
        /// </summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, Vector2 t)
        {
            return new Vector2(Mathf.Lerp(a.x, b.x, t.x), Mathf.Lerp(a.y, b.y, t.y));
        }

        /// <summary>
        /// Each component is wrapped into [0, mod) through maths.modulo, so with the default 360,
        /// -90 becomes 270 and 725 becomes 5.
        /// </summary>
        public static Vector3 modulo(this Vector3 v, int mod = 360)
        {
            v.x = v.x.modulo(mod);
            v.y = v.y.modulo(mod);
            v.z = v.z.modulo(mod);
            return v;
        }
        public static Vector2 Modulo(this Vector2 v, int mod = 360)
        {
            v.x = v.x.modulo(mod);
            v.y = v.y.modulo(mod);
            return v;
        }

        /// <summary>
        /// Returns t - v per axis, the signed step from v to t.
        /// </summary>
        public static Vector3 Gap(this Vector3 v, Vector3 t)
        {
            v.x = v.x.Gap(t.x);
            v.y = v.y.Gap(t.y);
            v.z = v.z.Gap(t.z);
            return v;
        }
        public static Vector2 Gap(this Vector2 v, Vector2 t)
        {
            v.x = v.x.Gap(t.x);
            v.y = v.y.Gap(t.y);
            return v;
        }
        public static Vector3 EulerGap(this Vector3 v, Vector3 t)
        {
            return utils.EulersGap(v, t);
        }
        public static Vector2 EulerGap(this Vector2 v, Vector2 t)
        {
            return utils.EulersGap(v, t);
        }

        /// <summary>
        /// The test is strict on every axis, so a point lying on a face of the box spanned by a and
        /// b is not between them; a and b may be given in either order.
        /// </summary>
        public static bool IsBetween(this Vector2 v, Vector2 a, Vector2 b)
        {
            return maths.IsBetween(v.x, a.x, b.x) && maths.IsBetween(v.y, a.y, b.y);
        }
        public static bool IsBetween(this Vector3 v, Vector3 a, Vector3 b)
        {
            return maths.IsBetween(v.x, a.x, b.x) && maths.IsBetween(v.y, a.y, b.y) && maths.IsBetween(v.z, a.z, b.z);
        }

        public static Vector2 mult(this Vector2 v, Vector2 v2)
        {
            return new Vector2(v.x * v2.x, v.y * v2.y);
        }
        /// <summary>
        /// Component-wise division; a zero component in v2 yields an infinite or NaN float for that
        /// axis rather than an exception.
        /// </summary>
        public static Vector2 divide(this Vector2 v, Vector2 v2)
        {
            return new Vector2(v.x / v2.x, v.y / v2.y);
        }
        public static Vector3 mult(this Vector3 v, Vector3 v2)
        {
            return new Vector3(v.x * v2.x, v.y * v2.y, v.z * v2.z);
        }
        public static Vector3 divide(this Vector3 v, Vector3 v2)
        {
            return new Vector3(v.x / v2.x, v.y / v2.y, v.z / v2.z);
        }
    }
}
