/*
 * Tints a list of graphics from the toggle's on state and interactable flag. Value changes trigger
 * a repaint through the listener. The interactable flag is polled every frame, because the toggle
 * raises no event when it changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Toggle))]
    public class ToggleAddon : MonoBehaviour
    {
        public List<toggleEffect> mods;

        public bool callbackOnStart = true;

        Toggle t;

        bool interactable;

        void OnEnable()
        {
            t = GetComponent<Toggle>();
            t.onValueChanged.AddListener(Check);

            if (callbackOnStart)
            {
                // Invoking the event also runs every other listener on the toggle; the else branch
                // repaints only this component.
                t.onValueChanged.Invoke(t.isOn);
            }
            else
            {
                Check(t.isOn);
            }
        }

        void OnDisable()
        {
            t = GetComponent<Toggle>();
            t.onValueChanged.RemoveListener(Check);
        }

        void Update()
        {
            if(!t)
            {
                t = GetComponent<Toggle>();
            }

            // Repaints when interactable has changed since the last Check.
            if(t && t.interactable != interactable)
            {
                Check(t.isOn);
            }
        }

        void Check(bool isOn)
        {
            interactable = t.interactable;
            foreach (toggleEffect c in mods)
            {
                // Picks one of four colours (interactable on/off, disabled on/off) and fades to it
                // over 0.1 s, ignoring time scale and including alpha.
                c.graphic.CrossFadeColor(interactable ? (isOn) ? c.onColor : c.offColor : (isOn) ? c.disableNOnColor : c.disableNOffColor, .1f, true, true);
            }
        }
    }
}
