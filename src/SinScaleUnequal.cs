/*
 * Oscillates local scale on flagged axes around the value captured in Start, with per-axis
 * amplitude a at rate t. Example: origin.x 1 and a.x 0.2 swing x between 0.8 and 1.2.
 */
using UnityEngine;

namespace SylaLio
{
    public class SinScaleUnequal : MonoBehaviour
    {
        public float t = 1;
        public Vector3 a = Vector3.one;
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
            origin = transform.localScale;
        }
        void Update()
        {
            // The phase is maths.pSin of time plus the sum of the flagged world position
            // components × posAffectScale, so it changes over time and differs with placement.
            float phase = maths.pSin(Time.time * t + ((_xPosAffect ? transform.position.x : 0) + (_yPosAffect ? transform.position.y : 0) + (_zPosAffect ? transform.position.z : 0)) * posAffectScale);
            transform.localScale = new Vector3(
                    _x ? origin.x + a.x * Mathf.Sin(Time.time * t + phase) : transform.localScale.x,
                    _y ? origin.y + a.y * Mathf.Sin(Time.time * t + phase) : transform.localScale.y,
                    _z ? origin.z + a.z * Mathf.Sin(Time.time * t + phase) : transform.localScale.z
                );
        }
    }
}
