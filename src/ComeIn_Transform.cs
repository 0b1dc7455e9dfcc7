using UnityEngine;

namespace SylaLio
{
    public class ComeIn_Transform : ComeIn
    {
        public Vector2 origin;

        public override void Start()
        {
            base.Start();
        }

        void Awake()
        {
            // Captured once, so a panel deactivated while hidden does not make the hidden spot
            // the origin; the z value is dropped.
            origin = transform.localPosition;
        }

        public override void Hide()
        {
            // Uses the same offset its FrameMaster hides with.
            if (referentFrameMaster)
                transform.MoveToLocal(origin + referentFrameMaster.GetHiddenDecoil(), FrameMaster.focusElementsTransitionTime, 0, EaseType.InOut, EaseFunc.Quard);
        }

        public override void Show()
        {
            transform.LMoveToLocal(origin, FrameMaster.focusElementsTransitionTime, true);
        }
    }
}
