/*
 * Scales the flagged axes between vMin and vMax, using maths.pSin of time plus a position-based
 * offset as the lerp fraction; Mathf.Lerp clamps that fraction to 0–1. The offset lets objects at
 * different places pulse out of step.
 */
using UnityEngine;

namespace SylaLio
{
    public class SinScaleRanged : MonoBehaviour
    {
        /*
            time based Sinus wave using a clever technique
        */
        public float t = 1f, posAffectScale = 1;

        public Vector3 vMin, vMax = Vector3.one;

        public bool _x, _y, _z, _xPosAffect, _yPosAffect, _zPosAffect;

        Vector3 origin;

        void Awake()
        {
        }

        void Update()
        {
            float percent = maths.pSin(Time.time * t + (((_xPosAffect ? transform.position.x : 0f) + (_yPosAffect ? transform.position.y : 0f) + (_zPosAffect ? transform.position.z : 0f)) * posAffectScale));
            transform.localScale = new Vector3(_x ? Mathf.Lerp(vMin.x, vMax.x, percent) : transform.localScale.x, _y ? Mathf.Lerp(vMin.y, vMax.y, percent) : transform.localScale.y, _z ? Mathf.Lerp(vMin.z, vMax.z, percent) : transform.localScale.z);
        }
    }
}
