/*
 * Sets the local scale to the inverse of the parent's scale each frame: a parent scale of 2 gives
 * 0.5.
 */
using UnityEngine;

namespace SylaLio
{
    public class KeepLossyScaleFromParent : MonoBehaviour
    {
        void Start()
        {
        }

        void LateUpdate()
        {
            transform.localScale = new Vector3(1f / transform.parent.localScale.x, 1f / transform.parent.localScale.y, 1f / transform.parent.localScale.z);
        }
    }
}
