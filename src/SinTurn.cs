/*
 * Rocks local Euler angles on flagged axes around the rotation captured in Start, by up to a
 * degrees at rate t. Example: a 10 and origin y 90 swing y between 80 and 100.
 */
using UnityEngine;

namespace SylaLio
{
    public class SinTurn : MonoBehaviour
    {
        public float t = 1;
        public float a = 1;
        public bool _x;
        public bool _y;
        public bool _z;
        public bool _xPosAffect;
        public bool _yPosAffect;
        public bool _zPosAffect;
        public float posAffectScale = 1;

        Vector3 origin;
        void Start()
        {
            origin = transform.localEulerAngles;
        }
        void Update()
        {
            // The sum of the flagged world position components × posAffectScale offsets the sine,
            // so copies at different positions rock out of step.
            float sine = Mathf.Sin(Time.time * t + ((_xPosAffect ? transform.position.x : 0) + (_yPosAffect ? transform.position.y : 0) + (_zPosAffect ? transform.position.z : 0)) * posAffectScale);
            transform.localEulerAngles = new Vector3(
                    _x ? origin.x + a * sine : transform.localEulerAngles.x,
                    _y ? origin.y + a * sine : transform.localEulerAngles.y,
                    _z ? origin.z + a * sine : transform.localEulerAngles.z
                );
        }
    }
}
