/*
 * Adds to the inherited fill remap by placing the optional PosAtEnd transform on a circle of the
 * given radius, at the angle where a radial fill ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    public class CustomFill_RoundedRemap : CustomFillImage
    {
        public float radius = 1;
        public Transform PosAtEnd;

        public override float remapedFillAmount
        {
            get
            {
                if (!i) i = GetComponent<Image>();
                return i.fillAmount.Remap(min, max, oldmin, oldmax);
            }

            set
            {
                _remapedFillAmount = value;
                if (!i) i = GetComponent<Image>();
                i.fillAmount = value.Remap(oldmin, oldmax, min, max).Clamp01();
                if (PosAtEnd)
                {
                    // The angle is fillAmount times a full turn, negative when counterclockwise,
                    // plus 90 per fillOrigin step: .25 clockwise from origin 1 gives 180.
                    PosAtEnd.localPosition = radius * (i.fillAmount * (i.fillClockwise ? 360 : -360) + (i.fillOrigin * 90)).ToVectorRot();
                }
            }
        }
    }
}
