/*
 * Pulses local scale between vMin and vMax on each flagged axis, using maths.pSin of Time.time × t
 * as the Lerp factor. Each axis can add its own world position component × posAffectScale to that
 * argument, so objects at different positions pulse out of step. Unflagged axes keep their current
 * scale.
 */
using UnityEngine;

namespace SylaLio
{
    public class SinScaleRangedUnequal : MonoBehaviour
    {
        public Vector3 vMin;
        public Vector3 vMax = Vector3.one;
        public float t = 1;
        public bool _x;
        public bool _y;
        public bool _z;
        public bool _xPosAffect;
        public bool _yPosAffect;
        public bool _zPosAffect;
        public float posAffectScale = 1;

        Vector3 origin;
        void Awake()
        {

        }
        void Update()
        {
            Vector3 percent = new Vector3(
                maths.pSin(Time.time * t + (_xPosAffect ? (transform.position.x) : 0) * posAffectScale),
                maths.pSin(Time.time * t + (_yPosAffect ? (transform.position.y) : 0) * posAffectScale),
                maths.pSin(Time.time * t + (_zPosAffect ? (transform.position.z) : 0) * posAffectScale)
                );

            // Mathf.Lerp clamps the factor to 0..1, so each scaled axis stays within its
            // vMin..vMax span.
            transform.localScale = new Vector3(
                    _x ? Mathf.Lerp(vMin.x, vMax.x, percent.x) : transform.localScale.x,
                    _y ? Mathf.Lerp(vMin.y, vMax.y, percent.y) : transform.localScale.y,
                    _z ? Mathf.Lerp(vMin.z, vMax.z, percent.z) : transform.localScale.z
                );
        }
    }
}
