using UnityEngine;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class DeltaTurn : MonoBehaviour
    {
        /*
        Turn on each frame from a given speed of rotation
        */
        public Vector3 rot;

        public Space space;

        void Start()
        {
        }

        void LateUpdate()
        {
            // rot is in degrees per second. It also runs in edit mode.
            transform.Rotate(Time.deltaTime * rot, space);
        }
    }
}
