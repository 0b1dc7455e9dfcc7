/*
 * Each LateUpdate pins the world position captured in Awake and restores the starting Euler angle
 * on each flagged axis, undoing any movement made earlier in the frame.
 */
using UnityEngine;

namespace SylaLio
{
    public class StandStill : MonoBehaviour
    {
        Vector3 startEuler, startPosition;
        public bool x, y, z;
        void Awake()
        {
            startPosition = transform.position;
            startEuler = transform.eulerAngles;
        }

        void LateUpdate()
        {
            transform.position = startPosition;
            var euler = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
            if (x) euler.x = startEuler.x;
            if (y) euler.y = startEuler.y;
            if (z) euler.z = startEuler.z;
            transform.eulerAngles = euler;
        }
    }
}
