/*
 * Base for elements that react to a FrameMaster panel: it finds the panel, subscribes to its focus
 * and exit events, and turns them into Show and Hide calls that subclasses override. Show is
 * delayed per element, while Hide runs at once and cancels a pending Show.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    public class ComeIn : MonoBehaviour
    {
        public FrameMaster referentFrameMaster;
        public float delay;
        public Vector2 localPosAffectDelay = Vector2.zero;

        protected bool _shown;

        protected void CheckFrameMaster()
        {
            if (!referentFrameMaster)
            {
                // Walks up from this object through its parents and stops at the first one holding
                // a FrameMaster.
                for (Transform t = transform; referentFrameMaster == null && t != null; t = t.parent)
                {
                    referentFrameMaster = t.GetComponent<FrameMaster>();
                }
                if (referentFrameMaster != null)
                {
                    referentFrameMaster.onFocus += CallShow;
                    referentFrameMaster.onExit += CallHide;
                }
            }
        }

        public virtual void Start()
        {
            // The search subscribes when it finds a panel, so returning here avoids a second
            // subscription.
            if (!referentFrameMaster) { CheckFrameMaster(); return; }
            if (referentFrameMaster != null)
            {
                referentFrameMaster.onFocus += CallShow;
                referentFrameMaster.onExit += CallHide;
            }
        }

        public virtual void OnDestroy()
        {
            if (referentFrameMaster != null)
            {
                referentFrameMaster.onFocus -= CallShow;
                referentFrameMaster.onExit -= CallHide;
            }
        }

        public virtual void OnDisable() { }
        public virtual void OnEnable() { }

        public virtual void CallHide()
        {
            _shown = false;
            if (IsInvoking("Show")) CancelInvoke("Show");
            Hide();
        }

        public virtual void CallShow()
        {
            _shown = true;
            // The delay grows with position: localPosAffectDelay scales localPosition per axis
            // with z dropped, so (0.001, 0) at (300, 50) gives 0.3, and with delay 0.1 Show runs
            // after 0.4 s.
            Invoke("Show", delay + (localPosAffectDelay * transform.localPosition).magnitude);
        }
        public virtual void Hide() { }
        public virtual void Show() { }
    }

    public enum WayIn { Top, Right, Bottom, Left }
    public static class WayInExtension
    {
        /// <summary>
        /// Steps two places around the four values, so Top and Bottom swap and Right and Left swap.
        /// </summary>
        public static WayIn oposite(this WayIn way) { return (WayIn)(((int)way + 2) % 4); }
    }
}
