/*
 * Smoothly damps toward the followed position. vpos keeps its last value, so if the target is lost
 * the motion ends at its last known spot.
 */
using UnityEngine;

namespace SylaLio
{
    public class FollowSmoothDamp : MoreBehaviour
    {
        public Transform followed;
        public float smoothTime = 0.1f;
        public float maxVelocity = 10f;
        Vector3 velocity = Vector3.zero, vpos;

        void LateUpdate()
        {
            if (followed)
                vpos = followed.position;
            transform.position = Vector3.SmoothDamp(position, vpos, ref velocity, smoothTime, maxVelocity);

        }
    }
}
