/*
 * Spins the object at rpm revolutions per minute on each axis enabled in direction. The angle is
 * derived from total elapsed time instead of adding a step each frame. ExecuteInEditMode makes it
 * run in the editor too. space chooses world or local rotation, and disabled axes keep their
 * current angle.
 */
using UnityEngine;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class Turn : MonoBehaviour
    {
        public Vector3 rpm = Vector3.one;
        public Vector3Bool direction = Vector3Bool.fals;
        public Space space = Space.Self;
        public Quaternion min = Quaternion.identity;
        public Quaternion max;

        void Start()
        {
            max = Quaternion.Euler(359, 359, 359);
        }

        void LateUpdate()
        {
            if (space == Space.World)
            {
                // Degrees = 360 × Time.time × rpm / 60, wrapped with %. Example: rpm 30 at
                // Time.time 5 gives 900, which wraps to 180.
                transform.rotation = Quaternion.Euler(
                    direction.x ? 360 * (Time.time * rpm.x / 60) % 360 : transform.eulerAngles.x,
                    direction.y ? 360 * (Time.time * rpm.y / 60) % 360 : transform.eulerAngles.y,
                    direction.z ? 360 * (Time.time * rpm.z / 60) % 360 : transform.eulerAngles.z
                );
            }
            else
            {
                transform.localRotation = Quaternion.Euler(
                    direction.x ? 360 * maths.modulo((Time.time * rpm.x / 60), 1) : transform.localEulerAngles.x,
                    direction.y ? 360 * maths.modulo((Time.time * rpm.y / 60), 1) : transform.localEulerAngles.y,
                    direction.z ? 360 * maths.modulo((Time.time * rpm.z / 60), 1) : transform.localEulerAngles.z
                );
            }

        }

    }
}
