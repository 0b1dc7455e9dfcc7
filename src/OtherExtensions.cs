/*
 * Small conversions: bools to ints, ints and strings to bools, nth-character search, LineRenderer
 * point loading and Color to or from HTML hex strings.
 */
using UnityEngine;

namespace SylaLio
{
    public static class OtherExtensions
    {
        public static int To01(this bool b)
        {
            if (!b)
            {
                return 0;
            }
            return 1;
        }

        public static int To_1_0(this bool b)
        {
            if (!b)
            {
                return 1;
            }
            return 0;
        }

        public static int ToAxis(this bool b)
        {
            if (!b)
            {
                return -1;
            }
            return 1;
        }

        public static bool ToBool(this int i)
        {
            return i != 0;
        }

        /// <summary>
        /// Any string that does not end with the character 0 is true; for example "10" is false.
        /// </summary>
        public static bool ToBool(this string i)
        {
            return !i.EndsWith("0");
        }

        /// <summary>
        /// Returns the index of the zero-based count-th occurrence of c; for "a,b,c" with count 1
        /// it is 3. When there is no such occurrence, it returns 0 or s.Length, depending on
        /// returnMaxIfFalse.
        /// </summary>
        public static int XIndexOf(this string s, char c, int count = 0, bool returnMaxIfFalse = false)
        {
            int found = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != c)
                {
                    continue;
                }
                if (count == found)
                {
                    return i;
                }
                found++;
            }
            if (!returnMaxIfFalse)
            {
                return 0;
            }
            return s.Length;
        }

        /// <summary>
        /// positionCount is set first so the renderer holds exactly the list's points.
        /// </summary>
        public static void SetPositionsList(this LineRenderer lineRenderer, System.Collections.Generic.List<Vector3> vs)
        {
            lineRenderer.positionCount = vs.Count;
            lineRenderer.SetPositions(vs.ToArray());
        }

        public static void SetPositionsList(this LineRenderer lineRenderer, Vector3[] vs)
        {
            lineRenderer.positionCount = vs.Length;
            lineRenderer.SetPositions(vs);
        }

        public static string hexadecimal(this Color c, bool alpha = false)
        {
            if (alpha)
            {
                return ColorUtility.ToHtmlStringRGBA(c);
            }
            return ColorUtility.ToHtmlStringRGB(c);
        }

        /// <summary>
        /// Whether parsing failed is not reported.
        /// </summary>
        public static Color HexadecimalToColor(this string s)
        {
            Color color = Color.white;
            ColorUtility.TryParseHtmlString(s, out color);
            return color;
        }
    }
}
