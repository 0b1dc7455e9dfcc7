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
            CanvasScaler component = GetComponent<CanvasScaler>();
            if (tilt)
            {
                component.referencePixelsPerUnit += 0.001f;
            }
            else
            {
                component.referencePixelsPerUnit -= 0.001f;
            }
            tilt = !tilt;
        }
    }
}
