/*
 * Smooths the offset to the followed point with SmoothDamp, then moves by that offset times speed
 * per second. vpos keeps the last point if followed is lost.
 */
using UnityEngine;

namespace SylaLio
{
    public class FollowWithRefSpeed : MoreBehaviour
    {
        public Transform followed;
        public float smoothTime = 0.1f;
        public float maxVelocity = 10f;
        public float speed = 15f;
        public Vector3 velocity = Vector3.zero, vpos, gap;

        void LateUpdate()
        {
            if (followed)
                vpos = followed.position;
            gap = Vector3.SmoothDamp(gap, position.Gap(vpos), ref velocity, smoothTime, maxVelocity);
            transform.position += gap * Time.deltaTime * speed;
        }
    }
}
