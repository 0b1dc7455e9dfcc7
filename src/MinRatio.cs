/*
 * Keeps the AspectRatioFitter's ratio at the screen's width over height, clamped to
 * screenRatioMinMax, updating it from Awake on every ScreenManager screen change until destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [RequireComponent(typeof(AspectRatioFitter))]
    [ExecuteInEditMode]
    public class MinRatio : MonoBehaviour
    {
        public Vector2 screenRatioMinMax = new Vector2(1.7777778f, 2.1666667f);
        AspectRatioFitter arf;

        void Awake()
        {
            arf = GetComponent<AspectRatioFitter>();
            ScreenManager.onScreenChange += Check;
            Check(ScreenManager.screenSize);
        }

        private void OnDestroy()
        {
            ScreenManager.onScreenChange -= Check;
        }

        void Check(Vector2Int screen)
        {
            // A 1080x2400 screen gives .45, raised to 1.7777778; a 3440x1440 screen gives about
            // 2.39, lowered to 2.1666667.
            arf.aspectRatio = screenRatioMinMax.y.Min((float)screen.x / screen.y).Max(screenRatioMinMax.x);
        }
    }
}
