/*
 * Wobbles the rotation on the chosen axes by a sine of time, applying only this frame's change so
 * that other rotations still add up. Sampling the position can shift the phase for each object.
 */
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
            float pastSine = Mathf.Sin(((Time.time - Time.deltaTime) * t) + (((_xPosAffect ? transform.position.x : 0f) + (_yPosAffect ? transform.position.y : 0f) + (_zPosAffect ? transform.position.z : 0f)) * posAffectScale));
            float sine = Mathf.Sin((Time.time * t) + (((_xPosAffect ? transform.position.x : 0f) + (_yPosAffect ? transform.position.y : 0f) + (_zPosAffect ? transform.position.z : 0f)) * posAffectScale));
            // Unflagged axes subtract their own angle from itself and give zero. Flagged axes
            // rotate by a times the change in the sine since last frame, in the chosen space.
            transform.Rotate(new Vector3(_x ? a * sine : transform.localEulerAngles.x, _y ? a * sine : transform.localEulerAngles.y, _z ? a * sine : transform.localEulerAngles.z) - new Vector3(_x ? a * pastSine : transform.localEulerAngles.x, _y ? a * pastSine : transform.localEulerAngles.y, _z ? a * pastSine : transform.localEulerAngles.z), space);
        }
    }

}
