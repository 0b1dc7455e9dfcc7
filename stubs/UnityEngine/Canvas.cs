// Part of the engine stand-in: Canvas, CanvasRenderer and RectTransformUtility.

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        // True when no ancestor carries a Canvas.
        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    if (t.GetComponent<Canvas>() != null) return false;
                }
                return true;
            }
        }

        // The top-most Canvas among this one and its ancestors.
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
    }

    // Holds the colour that Graphic.CrossFadeColor/CrossFadeAlpha tween (white at first). The tween
    // is not ticked: GetColor computes it from the clock when read.
    public sealed class CanvasRenderer : Component
    {
        private Color m_From = Color.white;
        private Color m_To = Color.white;
        private float m_Start;
        private float m_Duration;
        private bool m_Unscaled;

        public Color GetColor()
        {
            if (m_Duration <= 0f) return m_To;
            float now = m_Unscaled ? Time.unscaledTime : Time.time;
            return Color.Lerp(m_From, m_To, (now - m_Start) / m_Duration);
        }

        public float GetAlpha()
        {
            return GetColor().a;
        }

        // Starts a tween from the current colour; a duration of 0 or less sets the colour at once.
        internal void Tween(Color target, float duration, bool ignoreTimeScale)
        {
            m_From = GetColor();
            m_To = target;
            m_Duration = duration;
            m_Unscaled = ignoreTimeScale;
            m_Start = ignoreTimeScale ? Time.unscaledTime : Time.time;
        }

        // Stops a running tween where it is (its coroutine stops with its object in Unity).
        internal void Freeze()
        {
            Tween(GetColor(), 0f, false);
        }
    }

    public class RectTransformUtility
    {
        // Without a camera, screen space is world space: the point is projected along +z onto the
        // rect's plane, brought into the rect's local space and tested against RectTransform.rect.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 normal = rect.forward;
            if (Mathf.Abs(normal.z) < 1e-6f) return false;
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, 0f);
            float dist = Vector3.Dot(rect.position - origin, normal) / normal.z;
            Vector3 local = rect.InverseTransformPoint(new Vector3(origin.x, origin.y, dist));
            Rect r = rect.rect;
            float xMin = r.center.x - r.width / 2f, yMin = r.center.y - r.height / 2f;
            return local.x >= xMin && local.x < xMin + r.width && local.y >= yMin && local.y < yMin + r.height;
        }
    }
}
