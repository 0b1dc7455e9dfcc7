/*
 * Presses while any active replayer stands within reach and fires Invokes each time that state
 * changes. It reacts to presence only, never to the Interact button.
 */
using UnityEngine;

namespace SylaLio
{
    public class PressurePlate : InteractableBase
    {
        protected override void OnEnable()
        {

        }

        protected override void OnDisable()
        {

        }

        public override bool IsNearEnough() { return false; }

        void Start()
        {
            // Starts with the off material, and line colors taken from the manager's on and off
            // colors.
            SetMaterialRecursive(transform.GetChild(0), OffPalette);
            if(lr)
                lr.startColor = isOn ? ReplayManager.Instance.cOn : ReplayManager.Instance.cOff;
            if(lr)
                lr.endColor = isOn ? ReplayManager.Instance.cOn : ReplayManager.Instance.cOff;
        }

        /// <summary>
        /// LateUpdate runs after ReplayManager.Update has moved the replayers, so it checks this
        /// frame's positions.
        /// </summary>
        void LateUpdate()
        {
            bool valid = false;
            foreach (PlayerReplay r in ReplayManager.activeReplays)
            {
                // Distance is measured between the xz() projections and compared with reach.
                if (r.transform.position.xz().Gap(transform.position.xz()).magnitude < reach)
                {
                    valid = true;
                }
            }

            if (isOn != valid)
            {
                isOn = valid;
                doInteraction(false);
            }
        }

        public override void Interact(PlayerActor actor)
        {
            base.Interact(actor);
        }

        public void doInteraction(bool isRollingBack)
        {
            Invokes(true);
        }

    }

}
