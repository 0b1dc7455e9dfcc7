using UnityEngine;

namespace SylaLio
{
    public class DeltaSinTurn : MonoBehaviour
    {
        /*
            time based Sinus wave using a clever technique
        */
        public float t = 1f, a = 1f, posAffectScale = 1;

        public Space space = Space.Self;

        public bool _x, _y, _z, _xPosAffect, _yPosAffect, _zPosAffect;

        Vector3 origin;

        void Start()
        {
        }
        void LateUpdate()
        {
            // Phase comes from time plus the current world position, so moving the object shifts
            // the wave.
            float pastPos = Mathf.Sin(((Time.time - Time.deltaTime) * t) + (((_xPosAffect ? transform.position.x : 0f) + (_yPosAffect ? transform.position.y : 0f) + (_zPosAffect ? transform.position.z : 0f)) * posAffectScale));
            float pos = Mathf.Sin((Time.time * t) + (((_xPosAffect ? transform.position.x : 0f) + (_yPosAffect ? transform.position.y : 0f) + (_zPosAffect ? transform.position.z : 0f)) * posAffectScale));
            // Rotates by this frame's sine minus last frame's, so other rotations add on.
            // Unflagged axes subtract their own angle and give zero. Example: a of 10 swings ±10
            // degrees.
            transform.Rotate(new Vector3(_x ? a * pos : transform.localEulerAngles.x, _y ? a * pos : transform.localEulerAngles.y, _z ? a * pos : transform.localEulerAngles.z) - new Vector3(_x ? a * pastPos : transform.localEulerAngles.x, _y ? a * pastPos : transform.localEulerAngles.y, _z ? a * pastPos : transform.localEulerAngles.z), space);
        }
    }

}
