/*
 * Two ComeIn elements that fade UI Image and Text alpha over
 * FrameMaster.focusElementsTransitionTime. One fades in on Show and out on Hide; the other loops a
 * fade-in, fade-out blink from Show until Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    public class ComeIn_Fade : ComeIn
    {
        public bool recursive = true;

        public override void Hide()
        {
            Fade(transform, 0f);
        }

        /// <summary>
        /// Cross-fades this transform's Image and Text while ignoring time scale, then descends
        /// depth first into every child when recursive is set.
        /// </summary>
        public void Fade(Transform t, float alpha)
        {
            if (t.GetComponent<Image>())
                t.GetComponent<Image>().CrossFadeAlpha(alpha, FrameMaster.focusElementsTransitionTime, true);
            if (t.GetComponent<Text>())
                t.GetComponent<Text>().CrossFadeAlpha(alpha, FrameMaster.focusElementsTransitionTime, true);
            if (recursive) foreach (Transform child in t)
                    Fade(child, alpha);
        }

        public override void Show()
        {
            Fade(transform, 1f);
        }
    }

    public class ComeIn_Fade_Blink : ComeIn
    {
        public bool recursive = true;
        public float offTime = .3f, onTime = .6f;
        public bool startFaded = true;

        bool blink;

        public override void Start()
        {
            base.Start();
            Fade(transform, startFaded ? 0 : 1);
        }

        public override void Hide()
        {
            // Only clears the flag: the running cycle still reaches its fade to 0 and its wait
            // before the loop exits, so the element ends faded out.
            blink = false;
        }

        public void Fade(Transform t, float alpha)
        {
            if (t.GetComponent<Image>())
                t.GetComponent<Image>().CrossFadeAlpha(alpha, FrameMaster.focusElementsTransitionTime, true);
            if (t.GetComponent<Text>())
                t.GetComponent<Text>().CrossFadeAlpha(alpha, FrameMaster.focusElementsTransitionTime, true);
            if (recursive) foreach (Transform child in t)
                    Fade(child, alpha);
        }

        public override void Show()
        {
            // Stops a running loop first, so repeated Show calls never stack two blink loops.
            StopAllCoroutines();
            StartCoroutine(Blink());
        }

        IEnumerator Blink()
        {
            blink = true;
            while (blink)
            {
                Fade(transform, 1f);
                // Each wait covers the fade plus a hold, so with the default values one cycle
                // lasts 0.3 + 0.6 + 0.3 + 0.3 = 1.5 s.
                yield return new WaitForSeconds(FrameMaster.focusElementsTransitionTime + onTime);
                Fade(transform, 0f);
                yield return new WaitForSeconds(FrameMaster.focusElementsTransitionTime + offTime);
            }
        }
    }
}
