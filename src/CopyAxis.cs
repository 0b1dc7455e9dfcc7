/*
 * Each Update sets a yaw-only world rotation, with the angle taken from target.forward through
 * ToAngle on the chosen axis; x and z become zero.
 */
using UnityEngine;

namespace SylaLio
{
    public class CopyAxis : MoreBehaviour
    {
        public DirectionAxis axis = DirectionAxis.y;

        public Transform target;

        void Start()
        {
        }

        void Update()
        {
            if (target)
                transform.eulerAngles = target.forward.ToAngle(axis) * Vector3.up;
        }
    }
}
