using UnityEngine;

namespace SylaLio
{
    public class SinScale : MonoBehaviour
    {
        /*
            time based Sinus wave using a clever technique
        */
        public float t = 1f, a = 1f, posAffectScale = 1;

        public bool _x, _y, _z, _xPosAffect, _yPosAffect, _zPosAffect;

        Vector3 origin;

        void Start()
        {
            origin = transform.localScale;
        }

        void Update()
        {
            // phase comes from maths.pSin of time plus a position offset. It is then used again as
            // the phase inside Sin.
            float phase = maths.pSin(Time.time * t + (((_xPosAffect ? transform.position.x : 0f) + (_yPosAffect ? transform.position.y : 0f) + (_zPosAffect ? transform.position.z : 0f)) * posAffectScale));
            // Flagged axes swing by a around the start scale, e.g. origin 1 and a 0.2 gives 0.8 to
            // 1.2. Unflagged axes keep their current scale.
            transform.localScale = new Vector3(_x ? origin.x + a * Mathf.Sin(Time.time * t + phase) : transform.localScale.x, _y ? origin.y + a * Mathf.Sin(Time.time * t + phase) : transform.localScale.y, _z ? origin.z + a * Mathf.Sin(Time.time * t + phase) : transform.localScale.z);
        }
    }
}
