using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    public class CustomFill_RectDeltaFill : CustomFillImage
    {
        float delta = 1;

        public RectTransform.Axis axis;

        RectTransform thisR;
        RectTransform parent;

        public override float remapedFillAmount
        {
            get
            {
                // Returns the last value set, before clamping.
                return delta;
            }
            set
            {
                delta = value;
                // Cached on the first set, so after reparenting the old parent's width is still
                // used.
                if (!thisR)
                {
                    thisR = transform.ToRect();
                    parent = transform.parent.ToRect();
                }

                // The parent's size along the axis is used. A parent 600 wide and a horizontal
                // value of .25 give 150.
                thisR.SetSizeWithCurrentAnchors(axis, (axis == RectTransform.Axis.Horizontal ? parent.rect.width : parent.rect.height) * value.Clamp01());
            }
        }
    }
}
