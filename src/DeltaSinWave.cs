/*
 * Moves the local position along a unit sine on the chosen axes, adding only the change since last
 * frame so that other movement is kept. Start stores the starting local position for use in the
 * phase.
 */
using UnityEngine;

namespace SylaLio
{
    public class DeltaSinWave : MonoBehaviour
    {
        /*
            time based Sinus wave using a clever technique
        */
        public float t = 1f, posAffectScale = 1;

        public bool _x, _y, _z, _xPosAffect, _yPosAffect, _zPosAffect;

        public bool isAffectedByWorldPos = true;

        Vector3 origin;

        void Start()
        {
            origin = transform.localPosition;
        }
        void LateUpdate()
        {
            float phase = 0;
            // When true, the phase uses the stored local origin. Otherwise that origin is
            // converted through the parent into world space, which requires a parent.
            if (isAffectedByWorldPos)
                phase = ((_xPosAffect ? origin.x : 0f) + (_yPosAffect ? origin.y : 0f) + (_zPosAffect ? origin.z : 0f)) * posAffectScale;
            else
                phase = ((_xPosAffect ? transform.parent.TransformPoint(origin).x : 0f) + (_yPosAffect ? transform.parent.TransformPoint(origin).y : 0f) + (_zPosAffect ? transform.parent.TransformPoint(origin).z : 0f)) * posAffectScale;
            // origin cancels out in the difference. Flagged axes move by Sin(now) minus Sin(last
            // frame); unflagged axes move by zero.
            transform.localPosition += new Vector3(_x ? origin.x + Mathf.Sin(Time.time * t + phase) : transform.localPosition.x, _y ? origin.y + Mathf.Sin(Time.time * t + phase) : transform.localPosition.y, _z ? origin.z + Mathf.Sin(Time.time * t + phase) : transform.localPosition.z) - new Vector3(_x ? origin.x + Mathf.Sin((Time.time - Time.deltaTime) * t + phase) : transform.localPosition.x, _y ? origin.y + Mathf.Sin((Time.time - Time.deltaTime) * t + phase) : transform.localPosition.y, _z ? origin.z + Mathf.Sin((Time.time - Time.deltaTime) * t + phase) : transform.localPosition.z);
        }
    }
}
