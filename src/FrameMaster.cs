/*
 * Drives full-screen panels that slide in and out of their parent RectTransform. Every panel
 * subscribes FocusOn to the static focusOnTarget, so one broadcast makes the named panel enter and
 * the previously focused one exit. Each Transition runs the onFocus or onExit callbacks according
 * to its Temporisation, eases the position between the resting spot and a hidden spot off one
 * side, and updates shared static flags. Panels register in FrameMasterManager.fms and reposition
 * when the screen changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace SylaLio
{
    public class FrameMaster : MonoBehaviour
    {
        public static float transitionTime = .5f;
        public static float focusElementsTransitionTime = .3f;
        public static bool isOneFrameInSight = false;
        public static FrameMaster currentFM;
        static Vector2 Margin = new Vector2(32, 32);

        private RectTransform rt;
        private RectTransform parent;

        public Temporisation incomming = Temporisation.After, outcoming = Temporisation.While;
        /// <summary>
        /// Time until an entering panel has settled: 0.5 s, or 0.8 s with Before, which waits for
        /// the focus elements before sliding.
        /// </summary>
        public float totalIncomingTransitonTime
        {
            get
            {
                float val = transitionTime;
                if (incomming == Temporisation.Before) val += focusElementsTransitionTime;
                return val;
            }
        }

        public FocusChange onFocus, onExit;
        public static FocusOnTarget focusOnTarget;
        public WayIn wayIn;
        public bool autoReturnAllowed = true;
        public bool disableWhenOut = true;

        public Vector2 move;
        public void FocusOnSelf()
        {
            // Every registered panel receives this call and works out its own focus from the
            // argument.
            if (focusOnTarget != null) focusOnTarget(this);
        }

        public bool hasFocus;
        public bool skipStartPosition;
        bool hadFocus;
        bool sliding;

        public void SetDisableWhenOut(bool value)
        {
            disableWhenOut = value;
            // Deactivates at once when unfocused and value is true.
            if (!hasFocus && value) gameObject.SetActive(false);
        }

        Vector2 parentSize { get { return new Vector2(parent.rect.width, parent.rect.height); } }
        /// <summary>
        /// Anchored position of the resting spot is the pivot times the parent size minus half the
        /// parent size, so pivot (0,0) in 1920x1080 gives (-960,-540) and pivot (0.5,0.5) gives
        /// zero.
        /// </summary>
        Vector2 decoilOrigin { get { return new Vector2(rt.pivot.x * parent.rect.width, rt.pivot.y * parent.rect.height) - parentSize / 2f; } }

        /// <summary>
        /// Angle is 90 for Top, minus 90 per WayIn step (clockwise, so Right hides at +x); the
        /// direction is scaled by parent size plus Margin, e.g. 1952x1112 for 1920x1080.
        /// </summary>
        public Vector2 GetHiddenDecoil(WayIn? way = null) { return ((90 - (int)(way != null ? way : wayIn) * 90f).ToVectorRot()) * (parentSize + Margin) + decoilOrigin; }

        private void Awake()
        {
            rt = transform.ToRect();
            parent = (RectTransform)transform.parent;

            // A panel marked skipStartPosition starts focused and becomes currentFM before any
            // Start runs.
            hadFocus = hasFocus = skipStartPosition;
            if (hasFocus) currentFM = this;

            Replace(ScreenManager.screenSize);

            focusOnTarget += FocusOn;
            ScreenManager.onScreenChange += Replace;

            FrameMasterManager.fms.Add(this);
        }

        void Start()
        {
            rt.anchoredPosition = decoilOrigin;
            if (!skipStartPosition)
            {
                hasFocus = false;
                move = GetHiddenDecoil();
                // With useMaterialDecoil set, move is still computed, but anchoredPosition is not
                // written past the line above.
                if (!Singleton<FrameMasterManager>.Instance.useMaterialDecoil)
                    rt.anchoredPosition = move;
                if (disableWhenOut) gameObject.SetActive(false);
            }
            else
                if (focusOnTarget != null)
            {
                hasFocus = true;
                // The broadcast makes the other panels that had focus exit. On this panel hasFocus
                // already equals hadFocus, so no Transition starts and HandleFocus runs the entry
                // callbacks directly.
                focusOnTarget(this, wayIn);
                StartCoroutine(HandleFocus());
                move = decoilOrigin;
                if (!Singleton<FrameMasterManager>.Instance.useMaterialDecoil)
                    rt.anchoredPosition = move;
            }
        }

        /// <summary>
        /// Shared by all panels: set when a Transition starts and cleared when the last running one
        /// ends; the FrameMasterManager reads it.
        /// </summary>
        public static bool transiting;

        void OnDestroy()
        {
            FrameMasterManager.fms.Remove(this);
            focusOnTarget -= FocusOn;
            ScreenManager.onScreenChange -= Replace;
        }

        void Replace(Vector2Int ScreenSize)
        {
            // Snaps without animation: the current panel goes to its resting spot and every other
            // panel to the hidden spot on its own wayIn side.
            move = currentFM == this ? decoilOrigin : GetHiddenDecoil(wayIn);
            if (!Singleton<FrameMasterManager>.Instance.useMaterialDecoil)
                rt.anchoredPosition = move;
        }

        public void FocusOn(FrameMaster master, WayIn? way = null)
        {
            hasFocus = this == master;
            if (hasFocus && disableWhenOut)
                gameObject.SetActive(true);
            // Also cancels pending After callbacks and any slide still running on this panel when
            // it gains or loses focus; otherwise its entrance or exit and callbacks go on.
            if (hasFocus != hadFocus) StopAllCoroutines();
            if (hasFocus)
            {
                currentFM = this;
                // Moves the panel to the last sibling slot so it draws above its siblings.
                transform.SetSiblingIndex(transform.parent.childCount);
                if (!hadFocus)
                    StartCoroutine(Transition(false, way ?? wayIn));
            }
            else if (hadFocus)
                StartCoroutine(Transition(true, way ?? master.wayIn));
            // Recording the state makes a repeated focus on the same panel a no-op.
            hadFocus = hasFocus;
        }

        IEnumerator Transition(bool exiting = false, WayIn? way = null)
        {
            if (exiting && way != null)
                way = way.Value.oposite();
            transiting = sliding = true;
            isOneFrameInSight = true;
            float d = 0;
            // Runs the callbacks first; with Before this waits focusElementsTransitionTime before
            // the slide begins.
            yield return StartCoroutine(HandleFocus(exiting));
            Vector2 hiddenPos = GetHiddenDecoil(way);
            Vector2 start = exiting ? decoilOrigin : hiddenPos;
            while (d < 1)
            {
                d = Mathf.Clamp01(d + Time.deltaTime / transitionTime);
                // d advances by deltaTime / transitionTime and is clamped, so the slide takes
                // about transitionTime and ends exactly on its target.
                move = Vector2.Lerp(start, exiting ? hiddenPos : decoilOrigin, Easer.Ease(d, EaseType.Out, EaseFunc.Quart));
                if (!Singleton<FrameMasterManager>.Instance.useMaterialDecoil)
                    rt.anchoredPosition = move;
                yield return null;
            }

            sliding = false;
            // Stays true while any registered panel is still sliding.
            transiting = FrameMasterManager.fms.Exists(f => f.sliding);
            // Becomes false only after an exit completes and no panel has focus.
            isOneFrameInSight = !exiting || currentFM != null;
            Debug.Log("should disable : " + gameObject.name);
            if (exiting && disableWhenOut)
                gameObject.SetActive(false);
        }

        IEnumerator HandleFocus(bool exiting = false)
        {
            if (!exiting && onFocus != null)
                switch (incomming)
                {
                    case Temporisation.Before:
                        onFocus();
                        yield return new WaitForSeconds(focusElementsTransitionTime);
                        break;
                    case Temporisation.While:
                        onFocus();
                        break;
                    case Temporisation.After:
                        // After schedules the callback transitionTime later without waiting, so it
                        // fires about when the slide ends unless FocusOn stops it first.
                        StartCoroutine(ToggleAfterDelay(transitionTime, onFocus));
                        break;
                }

            if (exiting && onExit != null)
                switch (outcoming)
                {
                    case Temporisation.Before:
                        onExit();
                        yield return new WaitForSeconds(focusElementsTransitionTime);
                        break;
                    case Temporisation.While:
                        onExit();
                        break;
                    case Temporisation.After:
                        StartCoroutine(ToggleAfterDelay(transitionTime, onExit));
                        break;
                }
        }

        /// <summary>
        /// A zero or negative delay makes the call at once, within the same frame.
        /// </summary>
        IEnumerator ToggleAfterDelay(float delay, FocusChange focusChange) { if (delay > 0) yield return new WaitForSeconds(delay); if (focusChange != null) focusChange(); }

    }

}
