using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SylaLio.PagingPipeline;

namespace SylaLio
{
    /// <summary>
    /// Keeps ActiveToggles between minToggles and maxToggles. A maxToggles of 0 or less turns off
    /// the upper limit, and a minToggles of 0 turns off the lower one.
    /// </summary>
    public class CustomToggleGroup : MonoBehaviour
    {
        public int minToggles;
        public int maxToggles;
        public bool AnyTogglesOn { get; set; }

        public List<ScriptableUIToggleAddon> AllToggles;
        public List<ScriptableUIToggleAddon> ActiveToggles;

        /// <summary>
        /// called by toggle when it gets changed
        /// </summary>
        public void NotifyToggleOn(ScriptableUIToggleAddon toggle, bool value)
        {
            // track toggles
            if (value && !ActiveToggles.Contains(toggle))
                ActiveToggles.Add(toggle);
            else if (!value && ActiveToggles.Contains(toggle))
                ActiveToggles.Remove(toggle);
            // The toggle that just changed is passed as skipToggle, so the minimum check does not
            // switch it straight back on.
            CheckMinMaxToggles(toggle);
        }

        public void Start()
        {
            CheckMinMaxToggles();
        }

        // Called by toggle when it registers
        public void RegisterToggle(ScriptableUIToggleAddon toggle)
        {
            if (!AllToggles.Contains(toggle))
            {
                AllToggles.Add(toggle);
            }
            // A toggle that is already on when it registers counts as active without going through
            // NotifyToggleOn.
            if (toggle.isOn && !ActiveToggles.Contains(toggle))
            {
                ActiveToggles.Add(toggle);
            }
        }

        public void SetAllTogglesOff()
        {
            foreach (var toggle in AllToggles)
            {
                toggle.isOn = false;
            }
            // Cleared after the loop, so the list ends up empty whatever switching off does to it.
            ActiveToggles.Clear();
        }

        public void CheckMinMaxToggles(ScriptableUIToggleAddon skipToggle = null)
        {
            // Check max first
            if (maxToggles > 0)
            {
                // New entries are appended, so the oldest are at the front and are switched off
                // first. They leave the list before switching off, which notifies this group again.
                if (ActiveToggles.Count > maxToggles)
                {
                    List<ScriptableUIToggleAddon> oldest = ActiveToggles.GetRange(0, ActiveToggles.Count - maxToggles);
                    ActiveToggles.RemoveRange(0, oldest.Count);

                    foreach (var toggle in oldest)
                    {
                        toggle.isOn = false;
                    }
                }
            }
            // then Min
            if (AllToggles.Count.Min(minToggles) > 0)
            {
                if (ActiveToggles.Count < minToggles)
                {
                    // Goes through AllToggles in order, skipping the toggle just changed. The
                    // active count is checked again on each pass because switching a toggle on may
                    // add it to ActiveToggles.
                    for (int i = 0; i < AllToggles.Count; i++)
                    {
                        if (ActiveToggles.Count >= AllToggles.Count.Min(minToggles))
                        {
                            break;
                        }
                        if (!ActiveToggles.Contains(AllToggles[i]) && !AllToggles[i].isOn && skipToggle != AllToggles[i])
                        {
                            AllToggles[i].isOn = true;
                        }
                    }
                }
            }
        }

        public void UnregisterToggle(ScriptableUIToggleAddon toggle)
        {
            if (AllToggles.Contains(toggle))
            {
                AllToggles.Remove(toggle);
            }
            ActiveToggles.Remove(toggle);

            // Losing a member, on or off, can leave the group below its minimum, so the limits are
            // checked again.
            CheckMinMaxToggles();
        }
    }
}
