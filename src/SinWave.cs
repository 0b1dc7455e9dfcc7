/*
 * Bobs local position on flagged axes around the position captured in Start, with amplitude a and
 * rate t in radians per second of Time.time. Example: a 0.5 and origin.y 2 move y between 1.5 and
 * 2.5.
 */
using UnityEngine;

namespace SylaLio
{
    public class SinWave : MonoBehaviour
    {
        public float t = 1;
        public float a = 1;
        public bool _x;
        public bool _y;
        public bool _z;
        public bool _xPosAffect;
        public bool _yPosAffect;
        public bool _zPosAffect;
        public bool isAffectedByWorldPos = true;
        [Range(0,2)]
        public float posAffectScale = 1;

        Vector3 origin;
        void Start()
        {
            origin = transform.localPosition;
        }
        void Update()
        {
            float phase = 0;

            // The phase is built from origin rather than from the current position, so it stays
            // constant while the object moves. Without world mode it uses local coordinates. In
            // world mode, origin is converted through the parent, which must exist.
            if (isAffectedByWorldPos == false)
            {
                phase = ((_xPosAffect ? origin.x : 0) + (_yPosAffect ? origin.y : 0) + (_zPosAffect ? origin.z : 0)) * posAffectScale;
            }
            else
            {
                phase = (
                    (_xPosAffect ? transform.parent.TransformPoint(origin).x : 0) +
                    (_yPosAffect ? transform.parent.TransformPoint(origin).y : 0) +
                    (_zPosAffect ? transform.parent.TransformPoint(origin).z : 0)
                    ) * posAffectScale;
            }

            transform.localPosition = new Vector3(
                _x ? origin.x + a * Mathf.Sin(Time.time * t + phase) : transform.localPosition.x,
                _y ? origin.y + a * Mathf.Sin(Time.time * t + phase) : transform.localPosition.y,
                _z ? origin.z + a * Mathf.Sin(Time.time * t + phase) : transform.localPosition.z
                );
        }
    }
}
