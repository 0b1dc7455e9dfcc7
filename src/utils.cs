/*
 * Extension and static helpers for strings, angles and direction vectors. The degree and vector
 * converters take two switches: inverseAngle negates the angle, and quarterCorrection adds 90
 * degrees. With both on, 0 points up along +y and 90 points right along +x. The DirectionAxis
 * overloads pick the plane and the switches for each axis. EulersGap gives a signed per-axis
 * difference between Euler angle sets.
 */
using UnityEngine;

namespace SylaLio
{
    public static class utils
    {
        public static bool IsEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        public static bool IsFilled(this string s)
        {
            return !string.IsNullOrEmpty(s);
        }


        public static float FreeRotationTo360(float inRotation)
        {
            // Positive inputs keep their remainder. Zero and negatives become 360 minus the
            // remainder of their absolute value. Examples: -90 gives 270, 720 gives 0, but 0 and
            // -360 both give 360.
            if (inRotation > 0)
                return inRotation % 360;
            else
                return (360 - Mathf.Abs(inRotation) % 360);
        }

        public static float GetAbsAngleBetween(float a, float b)
        {
            a = FreeRotationTo360(a);
            b = FreeRotationTo360(b);
            // Adding 360 when a is larger makes the result the forward angle from a to b. Example:
            // a 350 and b 10 give 370 - 350 = 20, while a 10 and b 350 give 340.
            if (a > b) b += 360;
            return b - a;
        }

        public static Vector2 degreeToVector2(float angle, bool inverseAngle = true, bool quarterCorrection = true)
        {
            if (inverseAngle)
                angle = -angle;
            if (quarterCorrection)
                angle += 90;
            return new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad) , Mathf.Sin(angle * Mathf.Deg2Rad));
        }
        public static Vector3 degreeToVector2(float angle, DirectionAxis axe)
        {
            // x and y use the inverted angle, and only y adds 90. Example for y: angle 0 gives v2
            // (0,1) and then (0,0,1); angle 90 gives (1,0) and then (1,0,0).
            Vector2 v2 = degreeToVector2(angle, axe != DirectionAxis.z, axe == DirectionAxis.y);
            switch (axe) 
            {
                case DirectionAxis.x:
                    return new Vector3(0, v2.y, v2.x);
                case DirectionAxis.y:
                    return new Vector3(v2.x, 0, v2.y);
                case DirectionAxis.z:
                    return new Vector3(v2.x, v2.y, 0);
                default:
                    return v2;
            }
        }
        public static Vector2 degreeToVector2(float angle, Vector2 center, float distance = 1f)
        {
            return utils.degreeToVector2(angle, true, true) * distance + center;
        }


        public static float Vector2ToDegree(Vector2 direction, bool inverseAngle = true, bool quarterCorrection = true)
        {
            // The reverse of degreeToVector2 with the same switches. Example with defaults: (1,0)
            // has atan2 0, which is negated and then 90 is added, giving 90 before modulo, the
            // angle degreeToVector2 maps to (1,0).
            return ((Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg) * (inverseAngle ? -1 : 1) + (quarterCorrection ? 90 : 0)).modulo(360);
        }

        public static float Vector2ToDegree(Vector2 direction, DirectionAxis axe)
        {
            return ((Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg) * (axe != DirectionAxis.z ? -1 : 1) + (axe == DirectionAxis.y ? 90 : 0)).modulo(360);
        }
        public static float Vector3ToDegree(Vector3 dir, DirectionAxis axe)
        {
            // v2 takes the component pair for the axis: (z, y) for x, (x, z) for y, (x, y) for z.
            // The initial (x, z) stays for any other value.
            Vector2 v2 = new Vector2(dir.x, dir.z);
            switch (axe) 
            {
                case DirectionAxis.x:
                    v2 = new Vector2(dir.z, dir.y);
                    break;
                case DirectionAxis.y:
                    v2 = new Vector2(dir.x, dir.z);
                    break;
                case DirectionAxis.z:
                    v2 = new Vector2(dir.x, dir.y);
                    break;
            }
            return ((Mathf.Atan2(v2.y, v2.x) * Mathf.Rad2Deg) * (axe != DirectionAxis.z ? -1 : 1) + (axe == DirectionAxis.y ? 90 : 0)).modulo(360);
        }

        public static float Vector2ToDegree(Vector2 position, Vector2 center)
        {
            // The angle is measured from center, using the default switches.
            position -= center;

            return Vector2ToDegree(position);
        }

        /// <summary>
        /// Counter-clockwise from +x: 0 -&gt; (1,0), 90 -&gt; (0,1), 180 -&gt; (-1,0).
        /// </summary>
        public static Vector2 ToVectorRot(this float degrees)
        {
            return degreeToVector2(degrees, false, false);
        }

        /// <summary>
        /// Vector3ToDegree as an extension. The default y gives the yaw, atan2(x, z): (1,0,0) -&gt;
        /// 90. z gives the angle in the XY plane counter-clockwise from +x, the reverse of
        /// ToVectorRot.
        /// </summary>
        public static float ToAngle(this Vector3 direction, DirectionAxis axis = DirectionAxis.y)
        {
            return Vector3ToDegree(direction, axis);
        }

        /// <summary>
        /// Clockwise from +x, in [0, 360): right -&gt; 0, down -&gt; 90, left -&gt; 180, up -&gt; 270.
        /// </summary>
        public static float ToAngle(this Vector2 direction)
        {
            return Vector2ToDegree(direction, true, false);
        }


        public static bool IsEventHandlerRegistered(System.Delegate prospectiveHandler, System.EventHandler eventHandler)
        {
            if (eventHandler != null)
            {
                // Delegate equality matches the same method on the same target. A null event has
                // no handlers and gives false.
                foreach (System.Delegate existingHandler in eventHandler.GetInvocationList())
                {
                    if (existingHandler == prospectiveHandler)
                        return true;
                }
            }
            return false;
        }


        public static Vector3 EulersGap (Vector3 a, Vector3 b)
        {
            a = a.modulo(360);
            b = b.modulo(360);
            // Both sets are reduced with modulo(360) and the per-axis difference is taken by Gap.
            // Each component is then folded into -180 to 180; for example, 270 becomes -90 and
            // -200 becomes 160.
            a = a.Gap(b);

            if (a.x > 180)
                a.x -= 360;
            if (a.y > 180)
                a.y -= 360;
            if (a.z > 180)
                a.z -= 360;

            if (a.x < -180)
                a.x += 360;
            if (a.y < -180)
                a.y += 360;
            if (a.z < -180)
                a.z += 360;

            return a;
        }

        public static Vector3 NearestEulers(Vector3 a, Vector3 b)
        {
            // Returns exactly the EulersGap result for a and b.
            return EulersGap(a, b);
        }

    }
}
