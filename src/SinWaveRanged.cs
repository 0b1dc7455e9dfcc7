/*
 * Moves local position on flagged axes away from the Start position by a times the sine, remapped
 * per axis into vMin..vMax through maths.RemapClamped, so each axis can swing over its own uneven
 * range. The phase follows the same rule as SinWave: origin in local or parent-world coordinates,
 * times posAffectScale.
 */
using UnityEngine;

namespace SylaLio
{
    public class SinWaveRanged : MonoBehaviour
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
        public float posAffectScale = 1;

        Vector3 origin;

        public Vector3 vMin;
        public Vector3 vMax = Vector3.up;
        void Start()
        {
            origin = transform.localPosition;
        }
        void Update()
        {
            float phase = 0;

            // Building the phase from origin keeps it fixed while the object moves. World mode
            // needs a parent transform.
            if (isAffectedByWorldPos == false)
            {
                phase = ((_xPosAffect ? origin.x : 0) + (_yPosAffect ? origin.y : 0) + (_zPosAffect ? origin.z : 0)) * posAffectScale;
            }
            else
            {
                phase =   (
                    (_xPosAffect ? transform.parent.TransformPoint(origin).x : 0) + 
                    (_yPosAffect ? transform.parent.TransformPoint(origin).y : 0) +
                    (_zPosAffect ? transform.parent.TransformPoint(origin).z : 0)   
                    ) * posAffectScale;
            }
            
            // The sine's full -1..1 span is passed as the source range, and vMin and vMax per axis
            // as the target range.
            transform.localPosition = new Vector3(
                _x ? origin.x + a * maths.RemapClamped(Mathf.Sin(Time.time * t + phase), -1, 1, vMin.x, vMax.x) : transform.localPosition.x,
                _y ? origin.y + a * maths.RemapClamped(Mathf.Sin(Time.time * t + phase), -1, 1, vMin.y, vMax.y) : transform.localPosition.y,
                _z ? origin.z + a * maths.RemapClamped(Mathf.Sin(Time.time * t + phase), -1, 1, vMin.z, vMax.z) : transform.localPosition.z
                );
        }
    }
}
