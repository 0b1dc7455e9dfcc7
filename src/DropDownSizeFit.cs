/*
 * Resizes a dropdown's option list vertically to fit its rows. When a DropDownExtension is
 * assigned in dropdown2, this transform gets the row height times the active row count, and is
 * resized again whenever the extension raises OnCountChange (subscribed in Start, removed in
 * OnDestroy). Otherwise the Unity Dropdown's template is sized from its option count. A positive
 * maxSize caps the height through mSize.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SylaLio
{
    public class DropDownSizeFit : MonoBehaviour
    {
        RectTransform rect;
        public Dropdown dropdown;
        public DropDownExtension dropdown2;
        Canvas rootcanvas;
        CanvasScaler rootScaler;
        [Tooltip("Fallback if no CanvasScaler found")]
        public int screenHeightRef = 1920;
        public int additiveValue;
        public int maxSize;
        

        /// <summary>
        /// Cap used when maxSize &gt; 0: maxSize plus the screen height above the reference height
        /// (never below 0), scaled by this object's y position as a fraction of the screen.
        /// Example: Screen.height 2400, reference 1920 and position.y 1200 give 480 × 0.5 = 240, so
        /// the cap is maxSize + 240.
        /// </summary>
        float mSize {
            get {
                return maxSize +
                (((rootScaler ? rootScaler.referenceResolution.y : screenHeightRef) > 0) ?
                    Mathf.Clamp(Screen.height - (rootScaler ? rootScaler.referenceResolution.y : screenHeightRef), 0, Screen.height) *
                    (transform.position.y / Screen.height)
                  : 0);
            }
        }

        /// <summary>
        /// Resolves to the Dropdown's template when rect matches dropdown.ToRect(), and otherwise
        /// to this RectTransform itself.
        /// </summary>
        RectTransform template
        {
            get
            {
                return (dropdown != null && (rect == dropdown.ToRect())) ? dropdown.template : rect;
            }
        }

        int lastOptionCount;

        /// <summary>
        /// When given, i replaces dropdown.options.Count as the row count. The dropdown2 branch
        /// ignores i and reads dropdown2.activeCount. Example: row height 40, 5 rows and
        /// additiveValue 10 give 210.
        /// </summary>
        void Align(int? i = null)
        {
            if (dropdown2)
            {
                if (maxSize > 0)
                {
                    float height = maths.Clamp(dropdown2.item.transform.ToRect().rect.height * dropdown2.activeCount + additiveValue, 0, this.mSize);

                    transform.ToRect().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
                }
                else
                {
                    float height = dropdown2.item.transform.ToRect().rect.height * dropdown2.activeCount + additiveValue;
                    transform.ToRect().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
                }
                return;
            }

            // These lookups are lazy because OnEnable calls Align before Start has run, and
            // rootScaler is still unset then, so the screenHeightRef fallback is used.
            if (rect == null) rect = (RectTransform)transform;
            if (!dropdown) dropdown = GetComponent<Dropdown>();

            if (maxSize > 0)
            {
                // The row height is read from the rect that holds the item text.
                template.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maths.Clamp(((dropdown.itemText.rectTransform.parent.ToRect().rect.height) * (i ?? dropdown.options.Count)) + additiveValue, 0, this.mSize));
            } else
            {
                template.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ((dropdown.itemText.rectTransform.parent.ToRect().rect.height) * (i ?? dropdown.options.Count)) + additiveValue);
            }
        }

        void OnEnable()
        {
            Align();
        }

        void Start()
        {
            rootcanvas = GetRootCanvase(transform.parent);
            if (rootcanvas)
            {
                rootScaler = rootcanvas.GetComponent<CanvasScaler>();
            }
            Align();

            if (dropdown2)
            {
                dropdown2.OnCountChange += Align;
            }
        }
        void OnDestroy()
        {
            if (dropdown2)
            {
                dropdown2.OnCountChange -= Align;
            }
        }

        /// <summary>
        /// Walks up recursively from t to the first Transform that has a Canvas. It returns that
        /// canvas if it is a root, and otherwise its rootCanvas.
        /// </summary>
        public Canvas GetRootCanvase(Transform t)
        {
            Canvas c = t.GetComponent<Canvas>();

            if (c == null)
            {
                return GetRootCanvase(t.parent);
            }
            
            if (c.isRootCanvas)
            {
                return c;
            }

            return c.rootCanvas;            
        }

    }
}
