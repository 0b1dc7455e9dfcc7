/*
 * Passes power along a path. It is on only when every non-null input in alims is on, and it fires
 * Invokes whenever that changes. It listens to each input's leverAction from Start until
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{
    public class RedstonePath : InteractableBase
    {
        public List<InteractableBase> alims = new List<InteractableBase>();

        protected override void OnEnable()
        {

        }

        protected override void OnDisable()
        {

        }

        public override bool IsNearEnough() { return false; }

        void Start()
        {
            bool valid = true;
            foreach (InteractableBase i in alims)
            {
                // Null entries are ignored in both the check and the subscriptions. An empty or
                // all-null list counts as on.
                if (i && !i.isOn)
                {
                    valid = false;
                    break;
                }
            }

            isOn = valid;
            // Fires Invokes(true) for the initial state as well as on each later change.
            Invokes(true);
            foreach (InteractableBase i in alims)
            {
                if (i)
                {
                    i.leverAction.AddListener(CheckHandler);
                }
            }
        }

        void OnDestroy()
        {
            foreach (InteractableBase i in alims)
            {
                if (i)
                {
                    i.leverAction.RemoveListener(CheckHandler);
                }
            }
        }

        void CheckHandler(bool b)
        {
            Check();
        }

        void Check()
        {
            bool valid = true;
            foreach (InteractableBase i in alims)
            {
                if (i && !i.isOn)
                {
                    valid = false;
                    break;
                }
            }

            if (valid != isOn)
            {
                isOn = valid;
                Invokes(true);
            }
        }
    }
}
