/*
 * Animates an Image's fillAmount with a quartic ease, filling it on Show and emptying it on Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [RequireComponent(typeof(Image))]
    public class ComeIn_UIFill : ComeIn
    {
        public override void Hide()
        {
            // Stopping first keeps a Hide and a Show from driving the fill at the same time; the
            // new run restarts from full or empty, not from the current amount.
            StopAllCoroutines();
            StartCoroutine(Fill(FrameMaster.focusElementsTransitionTime, true));
        }

        public override void Show()
        {
            StopAllCoroutines();
            StartCoroutine(Fill(FrameMaster.focusElementsTransitionTime));
        }

        IEnumerator Fill(float time = 1, bool reversed = false)
        {
            Image img = GetComponent<Image>();

            float progress = 0;
            while (progress < 1)
            {
                // Clamping makes the loop end on exactly 1, so the last frame writes a full or
                // empty fill.
                progress = Mathf.Clamp01(progress + Time.deltaTime / time);
                float d = reversed ? 1 - progress : progress;
                img.fillAmount = Easer.Ease(d, EaseType.InOut, EaseFunc.Quart);
                yield return null;
            }
        }
    }
}
