/*
 * Saves a UI control's value in PlayerPrefs under overrideName, or under the GameObject's name
 * when overrideName is empty. Start first restores any saved value onto a Slider, Toggle or
 * ToggleGroup on the same object. It then adds listeners so that later changes are written back
 * under the same key. A slider is stored as a float and a single toggle as a 0/1 int. A group is
 * stored as one string holding the names of its toggles that are on, each followed by '\a'.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace SylaLio
{
    public class AutoSaveUIValue : MonoBehaviour
    {
        public string overrideName;

        Slider slider;
        Toggle toggle;
        ToggleGroup toggleGroup;

        bool handleFalse = true;

        void Start()
        {
            if (string.IsNullOrEmpty(overrideName))
            {
                overrideName = gameObject.name;
            }

            slider = GetComponent<Slider>();
            toggle = GetComponent<Toggle>();
            toggleGroup = GetComponent<ToggleGroup>();

            if (PlayerPrefs.HasKey(overrideName))
            {
                if (slider)
                    slider.value = PlayerPrefs.GetFloat(overrideName);

                if (toggle)
                {
                    // When the toggle is in a group that forbids switching every toggle off, the
                    // saved value may switch it on but never off, so restoring cannot leave that
                    // group with none on.
                    handleFalse = !toggle.group || toggle.group.allowSwitchOff;
                    bool b = PlayerPrefs.GetInt(overrideName).ToBool();
                    if (handleFalse || b) toggle.isOn = b;
                }

                if (toggleGroup)
                {
                    var splits = PlayerPrefs.GetString(overrideName).Split('\a').ToList() as List<string>;
                    foreach (var t in toggleGroup.GetToggles())
                    {
                        if (toggleGroup.allowSwitchOff)
                        {
                            t.isOn = splits.Contains(t.name);
                        }
                        else
                        {
                            // Without allowSwitchOff, saved names can only switch toggles on;
                            // toggles not named keep their current state.
                            if (splits.Contains(t.name)) t.isOn = true;
                        }
                    }
                }
            }

            // Every toggle of the group gets a listener, and it saves every toggle of the group
            // that is on.
            if (toggleGroup) foreach (var t in toggleGroup.GetToggles()) t.onValueChanged.AddListener(RegisterBool);
            if (slider) slider.onValueChanged.AddListener(RegisterFloat);
            if (toggle) toggle.onValueChanged.AddListener(RegisterBool);
        }

        void RegisterFloat(float f)
        {
            PlayerPrefs.SetFloat(overrideName, f);
        }

        void RegisterIntBool(int b)
        {
            PlayerPrefs.SetInt(overrideName, b.ToBool().To01());
        }

        void RegisterBool(bool b)
        {
            if (!toggleGroup) PlayerPrefs.SetInt(overrideName, b.To01());
            else
            {
                // The group string is rebuilt only when some toggle turns on; an off event by
                // itself leaves the stored string unchanged.
                if (b)
                {
                    string s = "";
                    foreach (var t in toggleGroup.GetToggles())
                    {
                        // Toggles named A and B that are on give "A\aB\a", and the trailing
                        // separator leaves an empty last entry after Split.
                        if (t.isOn) s += t.gameObject.name + '\a';
                    }
                    PlayerPrefs.SetString(overrideName, s);
                }
            }
        }

    }
}
