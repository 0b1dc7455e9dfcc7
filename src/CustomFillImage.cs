/*
 * Converts a value in the oldmin..oldmax range into the Image's fillAmount range min..max, clamped
 * to 0..1, and converts fillAmount back the same way when read. The Image is fetched on first use,
 * so the property also works in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Image))]
    public class CustomFillImage : MoreBehaviour
    {
        [SerializeField][Range(0, 1)] protected float _remapedFillAmount = 2;
        [HideInInspector] protected Image i;
        public float oldmin;
        public float oldmax = 1;
        public float min = .1f;
        public float max = 2;

        public virtual float remapedFillAmount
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
            }
        }
    }
}
