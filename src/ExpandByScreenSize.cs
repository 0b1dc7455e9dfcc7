/*
 * Sets this RectTransform's height when enabled, and again on every ScreenManager screen change
 * until disabled. The height is targetSize, a screen-based limit built from maxSize, or the
 * smaller of the two when both are positive. The reference height comes from the root canvas's
 * CanvasScaler, or is 1920 when there is none.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class ExpandByScreenSize : MonoBehaviour
    {
        private RectTransform rect;
        private Canvas rootcanvas;
        private CanvasScaler rootScaler;
        float heightRef { get { if (!rootScaler) return 1920f; return rootScaler.referenceResolution.y; } }
        /// <summary>
        /// The limit grows maxSize by the screen's extra height, scaled by the object's fraction up
        /// the screen: maxSize 500, Screen.height 2400, reference 1920 and position.y 1200 give 500
        /// + 480 * .5 = 740.
        /// </summary>
        float mSize { get { return maxSize + (Screen.height - heightRef) * (rect.position.y / Screen.height); } }

        public int maxSize = 0;
        public float targetSize = 0;

        void OnEnable()
        {
            rootcanvas = GetRootCanvase(transform.parent);
            if (rootcanvas) rootScaler = rootcanvas.GetComponent<CanvasScaler>();
            Align(ScreenManager.screenSize);
            ScreenManager.onScreenChange += Align;
        }

        void OnDisable()
        {
            ScreenManager.onScreenChange -= Align;
        }

        void Align(Vector2Int screenSize)
        {
            if (rect == null) rect = (RectTransform)transform;
            if (targetSize > 0 && maxSize > 0)
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetSize.Min(mSize));
            else if (maxSize > 0)
            {
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mSize);
            }
            else
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetSize);

        }

        /// <summary>
        /// Climbs to the nearest Canvas and returns its root, or null when no ancestor has a
        /// Canvas.
        /// </summary>
        public Canvas GetRootCanvase(Transform t)
        {
            if (t == null) return null;
            var c = t.GetComponent<Canvas>();
            if (c == null)
            {
                return GetRootCanvase(t.parent);
            }
            else if (c.isRootCanvas)
            {
                return c;
            }
            return c.rootCanvas;
        }
    }
}
