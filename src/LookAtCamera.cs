/*
 * Turns this object each LateUpdate to face along the line between it and the main camera, also in
 * the editor. inversed swaps the two points passed to Gap, and yOnly runs both positions through
 * xz() first.
 */
using UnityEngine;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class LookAtCamera : MoreBehaviour
    {
        public bool inversed;
        public bool yOnly;
        void LateUpdate()
        {
            // Nothing happens without a main camera.
            if (Camera.main == null) return;
            if (yOnly)
            {
                if (inversed) transform.rotation = Quaternion.LookRotation(transform.position.xz().Gap(Camera.main.transform.position.xz()).normalized.xz());
                else transform.rotation = Quaternion.LookRotation(Camera.main.transform.position.xz().Gap(transform.position.xz()).normalized.xz());
            }
            else
            {
                if (inversed) transform.rotation = Quaternion.LookRotation(transform.position.Gap(Camera.main.transform.position).normalized);
                else transform.rotation = Quaternion.LookRotation(Camera.main.transform.position.Gap(transform.position).normalized);
            }
        }
    }
}
