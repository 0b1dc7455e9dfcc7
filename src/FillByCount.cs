using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    /// <summary>
    /// Fills in whole steps: the remapped fill is rounded down to a multiple of 1 / count, so an
    /// image of count segments shows only full ones. count 10 and a fill of .57 show .5.
    /// </summary>
    public class FillByCount : CustomFillImage
    {
        public int count = 10;

        public override float remapedFillAmount
        {
            set
            {
                base.remapedFillAmount = value;
                // Without a count the fill stays continuous.
                if (count > 0) i.fillAmount = Mathf.Floor(i.fillAmount * count) / count;
            }
        }
    }
}
