/*
 * Restyles a Toggle's graphics from theme assets, based on whether the toggle is on and whether it
 * is interactable. Check goes through the mods list and applies one of four themes to each entry's
 * graphic. It runs on value changes, on each theme selection through
 * ScriptableUIListedManager.onThemeSelect, and from Update whenever interactable differs from the
 * value Check last stored. When a group is set, Awake registers this toggle with it and reports
 * every value change to it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


namespace SylaLio.PagingPipeline
{
    public class ScriptableUIToggleAddon : MonoBehaviour
    {
        public List<scriptableToggleEffect> mods;

        Toggle t;

        public CustomToggleGroup group;

        public bool callbackOnStart = true;
        bool interactable;

        public bool isOn
        {
            get
            {
                return t.isOn;
            }
            set
            {
                t.isOn = value;
            }
        }

        void Awake()
        {
            // Without a group, Awake returns before t is set, and OnEnable fetches the Toggle
            // instead.
            if (!group)
                return;

            t = GetComponent<Toggle>();

            group.RegisterToggle(this);
            // This group listener is added once in Awake, separately from the Check listener that
            // OnEnable and OnDisable add and remove.
            t.onValueChanged.AddListener( delegate(bool x) { group.NotifyToggleOn(this, x); } );
        }

        void OnDestroy()
        {
            if (!group)
                return;

            group.UnregisterToggle(this);
        }

        void OnEnable()
        {
            t = GetComponent<Toggle>();
            t.onValueChanged.AddListener(Check);

            if (callbackOnStart)
            {
                // Invoking onValueChanged runs every listener, so the group is told the current
                // state on each enable as well as Check.
                t.onValueChanged.Invoke(t.isOn);
            }
            else
            {
                ReCheck();
            }

            ScriptableUIListedManager.onThemeSelect += ReCheck;
        }

        void OnDisable()
        {
            t = GetComponent<Toggle>();
            t.onValueChanged.RemoveListener(Check);
            ScriptableUIListedManager.onThemeSelect -= ReCheck;
        }

        public void ReCheck()
        {
            Check(t.isOn);
        }

        void Update()
        {
            if (!t)
                t = GetComponent<Toggle>();

           // Check stores t.interactable, so a change in interactable causes one restyle and no
           // more until it changes again.
           if ( t!= null && t.interactable != interactable )
               Check(t.isOn);
            
        }

        void Check(bool isOn)
        {
            interactable = t.interactable;

            foreach (scriptableToggleEffect r in mods)
            {
                if ( interactable )
                {
                    if ( isOn )
                    {
                        r.onColor?.Apply(r.graphic.gameObject);
                    }
                    else
                    {
                        r.offColor?.Apply(r.graphic.gameObject);
                    }
                }
                else
                {
                    if ( isOn )
                    {
                        r.disableNOnColor?.Apply(r.graphic.gameObject);
                    }
                    else
                    {
                        r.disableNOffColor?.Apply(r.graphic.gameObject);
                    }
                }
            }
        }
    }
}
