/*
 * Scalar helpers for floats and ints that the vector extensions build on: range tests, linear
 * remapping, wrapping into a range, rounding and truncation, plus thin wrappers over Mathf so
 * these can be called as extension methods. Each method works only on its own arguments. The Remap
 * family forwards to Map and MapClamped, and modulo relies on ToPositve to lift negative values
 * first.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

namespace SylaLio
{
    public static class maths 
	{
        /// <summary>
        /// The bounds are sorted first, so they may come in either order, and the test is strict: n
        /// equal to either bound returns false.
        /// </summary>
        public static bool IsInRange(float n, float min, float max)
        {
            float t = min;
            min = Mathf.Min(t, max);
            max = Mathf.Max(t, max);
            if (n > min && n < max)
                return true;
            return false; 
        }
        public static bool IsBetween(this float n, float min, float max)
        {
            float t = min;
            min = Mathf.Min(t, max);
            max = Mathf.Max(t, max);
            if (n > min && n < max)
                return true;
            return false;
        }

        public static bool IsInRange(int n, int min, int max)
        {
            float t = min;
            min = Min(min, max);
            max = (int)Mathf.Max(t, max);
            if (n > min && n < max)
                return true;
            return false;
        }
        public static bool IsBetween(this int n, int min, int max)
        {
            float t = min;
            min = (int)Mathf.Min(t,max);
            max = (int)Mathf.Max(t,max);
            if (n > min && n < max)
                return true;
            return false;
        }

        public static float pSin(float t)
        {
            return (Mathf.Sin(t) + 1) / 2;
        }
        public static float sSin(float a)
        {
            return Mathf.Pow(Mathf.Sin(a), 2);
        }

        /// <summary>
        /// Shifts both ranges to start at zero, then scales. Example: Map(5, 0, 10, 100, 200) gives
        /// 5 * 100 / 10 + 100 = 150. Inputs outside [amin, amax] extrapolate, and amin equal to
        /// amax divides by zero.
        /// </summary>
        public static float Map(this float _value, float amin, float amax, float bmin, float bmax)
        {
            amax -= amin;
            _value -= amin;
            bmax -= bmin;
            return (_value * bmax / amax) + bmin;
        }
        /// <summary>
        /// Multiplies before dividing, so integer division truncates only once: Map(3, 0, 4, 0, 10)
        /// gives 30 / 4 = 7. With amin equal to amax the integer division throws.
        /// </summary>
        public static int Map(this int _value, int amin, int amax, int bmin, int bmax)
        {
            amax -= amin;
            _value -= amin;
            bmax -= bmin;
            return (_value * bmax / amax) + bmin;
        }
        public static float MapClamped(float _value, float amin, float amax, float bmin, float bmax)
        {
            amax -= amin;
            _value -= amin;
            bmax -= bmin;
            // The clamp limits are bmin and the original bmax in sorted order, so reversed target
            // ranges also work.
            return Mathf.Clamp((_value * bmax / amax) + bmin, Mathf.Min(bmin, bmax + bmin), Mathf.Max(bmin, bmax + bmin));
        }
        public static int MapClamped(int _value, int amin, int amax, int bmin, int bmax)
        {
            amax -= amin;
            _value -= amin;
            bmax -= bmin;
            return Mathf.Clamp((_value * bmax / amax) + bmin, Mathf.Min(bmin, bmax + bmin), Mathf.Max(bmin, bmax + bmin));
        }

        /// <summary>
        /// Adds modulo until the value is non-negative. For negative input, modulo must be positive
        /// or the loop does not end; non-negative input is returned as is, even if above modulo.
        /// </summary>
        public static float GetPositve(this float f, int modulo)
        {
            while (f < 0)
                f += modulo;
            return f;
        }
        public static int GetPositve(this int i, int modulo)
        {
            while (i < 0)
                i += modulo;
            return i;
        }

        /// <summary>
        /// Same behaviour as GetPositve.
        /// </summary>
        public static float ToPositve(this float f, int modulo)
        {
            while (f < 0)
                f += modulo;
            return f;
        }
        public static int ToPositve(this int i, int modulo)
        {
            while (i < 0)
                i += modulo;
            return i;
        }

        /// <summary>
        /// Lifting to non-negative first makes the result land in [0, modulo): -30 with 360 becomes
        /// 330, where C#'s % alone would give -30.
        /// </summary>
        public static float modulo(this float f, int modulo)
        {
            f = f.ToPositve(modulo);
            return f % modulo;
        }
        public static int modulo(this int i, int modulo)
        {
            i = i.ToPositve(modulo);
            return i % modulo;
        }

        /// <summary>
        /// Wraps into [0, Count) by repeated subtraction or addition, so 7 with Count 3 becomes 1
        /// and -1 becomes 2; a Count of zero or less returns 0. The number of passes grows with how
        /// many times Count fits into i.
        /// </summary>
        public static int loop(this int i, int Count)
        {
            if (Count <= 0)
                return 0;
            while (i >= Count)
                i -= Count;
            i = i.ToPositve(Count);
            return i;
        }
        public static float loop(this float i, float Count)
        {
            if (Count <= 0)
                return 0;
            while (i >= Count)
                i -= Count;
            while (i < 0)
                i += Count;
            return i;
        }

        public static int Clamp(this int f, int a, int b)
        {
            return Mathf.Clamp(f, a, b);
        }
        public static float Clamp(this float f, float a, float b)
        {
            return Mathf.Clamp(f, a, b);
        }

        public static float Clamp01(this float f)
        {
            return Mathf.Clamp01(f);
        }

        public static float Remap(this float f, float amin, float amax, float bmin = 0f, float bmax = 1)
        {
            return maths.Map(f, amin, amax, bmin, bmax);
        }
        public static int Remap(this int i, int amin, int amax, int bmin = 0, int bmax = 1)
        {
            return maths.Map(i, amin, amax, bmin, bmax);
        }

        public static float RemapClamped(this float f, float amin, float amax, float bmin = 0f, float bmax = 1)
        {
            return maths.MapClamped(f, amin, amax, bmin, bmax);
        }
        public static int RemapClamped(this int i, int amin, int amax, int bmin = 0, int bmax = 1)
        {
            return maths.MapClamped(i, amin, amax, bmin, bmax);
        }

        public static float Power(this float f, float power)
        {
            return Mathf.Pow(f, power);
        }
        /// <summary>
        /// Uses repeated multiplication, so 2.Power(10) is 1024, and a power of zero or less
        /// returns 1.
        /// </summary>
        public static int Power(this int i, int power)
        {
            int result = 1;
            for (int p = 0; p < power; p++)
                result *= i;
            return result;
        }

        public static float Max(this float f, float t  = 0)
        {
            return Mathf.Max(f, t);
        }
        public static int Max(this int i, int t = 0)
        {
            return Mathf.Max(i, t);
        }

        public static float Min(this float f, float t = 0)
        {
            return Mathf.Min(f, t);
        }
        public static int Min(this int i, int t = 0)
        {
            return Mathf.Min(i, t);
        }

        public static float Abs(this float f)
        {
            return Mathf.Abs(f);
        }
        public static int Abs(this int i)
        {
            return Mathf.Abs(i);
        }

        /// <summary>
        /// Floors to a multiple of _decimal, which rounds toward negative infinity: 1.239 becomes
        /// about 1.23, but -1.231 becomes about -1.24.
        /// </summary>
        public static float Truncate(this float f, float _decimal = 0.01f)
        {
                float i = Floor(f / _decimal);
                return i * _decimal;
        }
        /// <summary>
        /// Same floor, but the step is given as a power of ten: pow 2 multiplies by 100, floors,
        /// then divides back.
        /// </summary>
        public static float Truncate(this float f, int pow = 2)
        {
            return Mathf.Floor(f * Mathf.Pow(10, pow)) / Mathf.Pow(10, pow);
        }

        /// <summary>
        /// The value is scaled to units of _decimal, passed to Approx with the given mode, then
        /// scaled back.
        /// </summary>
        public static float Truncate(this float f, MathApprox approx, float _decimal = 0.01f)
        {
            f = f / _decimal;
            float i = f.Approx(approx);
            return i * _decimal;
        }
        public static float Truncate(this float f, MathApprox approx, int pow = 2)
        {
            // pow 2 gives a step of 0.01, computed in float and so only approximate.
            float _decimal_ = Mathf.Pow(0.1f, pow);
            return maths.Truncate(f,approx, _decimal_);
        }

        public static float Ceil(this float i)
        {
            return Mathf.CeilToInt(i);
        }
        public static int CeilToInt(this float i)
        {
            return Mathf.CeilToInt(i);
        }
        public static float Floor(this float i)
        {
            return Mathf.FloorToInt(i);
        }
        public static int FloorToInt(this float i)
        {
            return Mathf.FloorToInt(i);
        }
        public static float Round(this float i)
        {
            return Mathf.Round(i);
        }
        public static int RoundToInt(this float i)
        {
            return Mathf.RoundToInt(i);
        }
        public static float Sign(this float i)
        {
            return Mathf.Sign(i);
        }
        /// <summary>
        /// Mathf.Sign returns 1 for 0, so 0.Sign() is 1, not 0.
        /// </summary>
        public static int Sign(this int i)
        {
            return (int)Mathf.Sign(i);
        }

        /// <summary>
        /// Gap is the signed distance from a to b, b - a; GapAbs drops the sign.
        /// </summary>
        public static float Gap(this float a, float b)
        {
            return b - a;
        }
        public static float GapAbs(this float a, float b)
        {
            return Mathf.Abs(b - a);
        }
        public static int Gap(this int a, int b)
        {
            return b - a;
        }
        public static int GapAbs(this int a, int b)
        {
            return Mathf.Abs(b - a);
        }

        public static float OneMinus(this float f)
        {
            return 1 - f;
        }
	}
}
