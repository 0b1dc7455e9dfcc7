/*
 * Encodes integers as short strings of printable characters and decodes them back, treating each
 * character as a base-82 digit offset by character code 40. In signed mode 32000 is added before
 * encoding so negative values become non-negative, and decoding takes the offset back. Floats take
 * the same path after scaling by 1/leap and rounding, and Vector3String uses these methods for its
 * parts.
 */
using UnityEngine;
using System;

namespace SylaLio
{
    public static class optimization
    {

        private const int minOptiRange = 40;
        private const int maxOptiRange = 122;
        private static int optiRangeGap { get { return maxOptiRange - minOptiRange; } }
        private const int decoil = 32000;

        public static int ToInt(this char a)
        {
            return Convert.ToInt32(a) - minOptiRange;
        }
        /// <summary>
        /// Digits are read most significant first, up to three; any characters past the third are
        /// ignored.
        /// </summary>
        public static int ToInt(this string s, bool signed = true)
        {
            if (s.Length <= 0)
                return 0;
            // The 32000 offset is taken back at every length, scaled by signed.To01().
            if (s.Length <= 1)
                return s[0].ToInt() - decoil * signed.To01();
            else if (s.Length <= 2)
                return s[0].ToInt() * optiRangeGap + s[1].ToInt() - decoil * signed.To01();
            return (s[0].ToInt() * optiRangeGap + s[1].ToInt()) * optiRangeGap + s[2].ToInt() - decoil * signed.To01();
        }
        public static char ToOptiChar(this int i)
        {
            i = Mathf.Clamp(i, 0, optiRangeGap);
            return Convert.ToChar(i + minOptiRange);
        }
        /// <summary>
        /// Example: 5 signed becomes 32005, which is encoded as the three digits 4, 62 and 25,
        /// since (4 * 82 + 62) * 82 + 25 = 32005; ToInt reverses this and takes the offset back.
        /// </summary>
        public static string ToCString(this int i, bool signed = true)
        {
            if (signed)
                i += decoil;
            else
                i = i.Abs();
            string strInfo = string.Empty;
            char cA;
            char cB;
            char cC;
            if (i < optiRangeGap)
            {
                cA = i.ToOptiChar();
                strInfo = cA.ToString();
            }
            else if(i < optiRangeGap + optiRangeGap * optiRangeGap)
            {
                cA = Mathf.FloorToInt(i / optiRangeGap).ToOptiChar();
                cB = Mathf.FloorToInt(i % optiRangeGap).ToOptiChar();
                strInfo = cA.ToString() + cB.ToString();
            }
            else
            {
                // ToOptiChar clamps each digit to 0..82, so a top digit above 82, which occurs for
                // values of 558092 or more after the offset, is stored as 82.
                cA = Mathf.FloorToInt(i / optiRangeGap / optiRangeGap).ToOptiChar();
                cB = Mathf.FloorToInt((i / optiRangeGap) % optiRangeGap).ToOptiChar();
                cC = Mathf.FloorToInt(i % optiRangeGap).ToOptiChar();
                strInfo = cA.ToString() + cB.ToString() + cC.ToString();
            }
            return strInfo;
                
        }

        public static float ToFloat(this string s, float leap = 0.01f, bool signed = true)
        {
            // Dividing by 1 / leap rescales the value: with the default 0.01, a decoded 123
            // becomes 1.23.
            return s.ToInt( signed) / (1 / leap);
        }
        public static string ToCString(this float i, float leap = 0.01f, bool signed = true)
        {
            // Rounds to the nearest step, so 1.234 with leap 0.01 is stored as 123.
            return (i * (1 / leap)).RoundToInt().ToCString(signed);
        }

        /// <summary>
        /// Joins with the same '|' as Vector3String's separator; the two must match for the string
        /// to parse back. Vector3String.ToString calls it, since an instance ToString wins over an extension.
        /// </summary>
        public static string ToString(this Vector3String v)
        {
            return v.x + '|' + v.y + '|' + v.z;
        }
	}
}
