using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    /// <summary>
    /// Used for group transforms ...
    /// </summary>
    [ExecuteInEditMode]
    public class VerticalConstrainByChildren : MonoBehaviour
    {
        // speacial temporary addition. very specific but q is quick way of growing content sizing
        public bool update = true;
        /// <summary>
        /// Height before maxHeight is applied, kept for inspection.
        /// </summary>
        public float size;
        public float maxHeight;
        // Start is called before the first frame update
        void Start()
        {
            // Runs once even when update is false.
            transform.ToRect().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetLogicHeight());
        }
        void LateUpdate()
        {
            // speacial temporary addition. very specific but q is quick way of growing content sizing
            if (update)
                transform.ToRect().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetLogicHeight());
        }

        /// <summary>
        /// The extent always includes local y 0, because it starts from zero. Children spanning
        /// -50..300 give 350, and children spanning 100..300 give 300.
        /// </summary>
        public float GetLogicHeight()
        {
            var heights = heightFromAllAnchors();
            size = Mathf.Abs(heights.x) + Mathf.Abs(heights.y);
            if (maxHeight > 0)
            {
                return Mathf.Min(maxHeight, Mathf.Abs(heights.x) + Mathf.Abs(heights.y));
            }
            else
                return Mathf.Abs(heights.x) + Mathf.Abs(heights.y);
        }

        public Vector2 heightFromAllAnchors()
        {
            var returnVector = Vector2.zero;
            // Every child must be a RectTransform, otherwise the cast throws an
            // InvalidCastException.
            foreach (RectTransform item in transform)
            {
                // Inactive children, and children with a pivot.y of 0 or below, add nothing.
                if (item.gameObject.activeSelf && item.pivot.y > 0)
                {
                    var edges = heightAnchors(item);
                    returnVector.x = Mathf.Min(returnVector.x, Mathf.Min(edges.x, edges.y));
                    returnVector.y = Mathf.Max(returnVector.y, Mathf.Max(edges.x, edges.y));
                }
            }

            return returnVector;
        }

        public Vector2 heightAnchors(RectTransform rt)
        {
            // Bottom and top edges of the child in this object's local space.
            return new Vector2(rt.localPosition.y - rt.rect.height * rt.pivot.y, rt.localPosition.y + rt.rect.height * (1 - rt.pivot.y));
        }
    }
}
