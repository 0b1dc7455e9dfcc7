/*
 * Toggles chosen Behaviours and fires UnityEvents as the owning FrameMaster panel gains or loses
 * focus. ComeIn's subscriptions turn focus into a delayed Show and exit into an immediate Hide,
 * while Start and the enable hooks reapply the state when the panel already has focus.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SylaLio
{
    public class BehaviourOnCome : ComeIn
    {
        public List<Behaviour> DisableOnCome, DisableOnExit;
        public List<Behaviour> EnableOnCome, EnableOnExit;
        public UnityEvent uOnCome, uOnExit;

        public override void Start()
        {
            base.Start();
            // After base.Start has found the master, applies the entered state if the panel is
            // focused and the exited state otherwise.
            if (enabled && referentFrameMaster && referentFrameMaster.hasFocus) Show();
            else { if (referentFrameMaster) Hide(); }
        }

        public override void OnDisable()
        {
            if (referentFrameMaster && referentFrameMaster.hasFocus) Hide();
        }

        public override void OnEnable()
        {
            if (referentFrameMaster && referentFrameMaster.hasFocus) Show();
        }

        public override void Hide()
        {
            foreach (Behaviour b in DisableOnExit)
                if (b != null) b.enabled = false;
            foreach (Behaviour b in EnableOnExit)
                if (b != null) b.enabled = true;
            uOnExit.Invoke();
        }

        public override void Show()
        {
            // Show can arrive through a delayed Invoke, so it is dropped if the component or its
            // object went inactive in the meantime.
            if (!enabled || !gameObject.activeInHierarchy) return;
            // Disabling runs before enabling, so a Behaviour listed in both lists ends up enabled.
            foreach (Behaviour b in DisableOnCome)
                if (b != null) b.enabled = false;
            foreach (Behaviour b in EnableOnCome)
                if (b != null) b.enabled = true;
            uOnCome.Invoke();
        }
    }
}
