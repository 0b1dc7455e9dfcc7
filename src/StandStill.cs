using UnityEngine;

namespace SylaLio
{
    public class StandStill : MonoBehaviour
    {
        Vector3 ro, po;
        public bool x, y, z;
        void Awake()
        {
            po = transform.position;
            ro = transform.eulerAngles;
        }

        /// <summary>
        /// Puts back the Awake world position every frame. Rotation is pinned only on flagged axes;
        /// the others keep this frame's value.
        /// </summary>
        void LateUpdate()
        {
            transform.position = po;
            var st = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
            if (x) st.x = ro.x;
            if (y) st.y = ro.y;
            if (z) st.z = ro.z;
            transform.eulerAngles = st;
        }
    }
}
