/*
 * Toggles other behaviours when this one is enabled or disabled. Disable lists run before enable
 * lists, so a behaviour placed in both lists of the same event ends up enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{
    public class DisEnableWithObject : MonoBehaviour
    {
        public List<Behaviour> DisableOnCome;
        public List<Behaviour> DisableOnExit;
        public List<Behaviour> EnableOnCome;
        public List<Behaviour> EnableOnExit;
        void OnEnable()
        {
            foreach (var b in DisableOnCome) b.enabled = false;
            foreach (var b in EnableOnCome) b.enabled = true;
        }

        void OnDisable()
        {
            foreach (var b in DisableOnExit) b.enabled = false;
            foreach (var b in EnableOnExit) b.enabled = true;
        }
    }
}
