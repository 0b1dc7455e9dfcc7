/*
 * Changes the CanvasScaler's referencePixelsPerUnit by 0.001 every frame, first down and then back
 * up, so it keeps changing while staying within 0.001 of where it started.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [RequireComponent(typeof(CanvasScaler))]
    public class RecallCanvas : MonoBehaviour
    {
        private bool tilt;

        private void Awake()
        {
        }

        private void Update()
        {
            CanvasScaler scaler = GetComponent<CanvasScaler>();
            if (tilt)
            {
                scaler.referencePixelsPerUnit += 0.001f;
            }
            else
            {
                scaler.referencePixelsPerUnit -= 0.001f;
            }
            tilt = !tilt;
        }
    }
}
