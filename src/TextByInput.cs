/*
 * Shows one of three prompt strings in a sibling Text, chosen again every frame. joypad is shown
 * when any joystick reports a non-empty name, android is shown on Android or iOS players, and
 * keyboard is shown otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    public class TextByInput : MonoBehaviour {

        public string android;
        public string keyboard;
        public string joypad;

        Text t;

        void Awake()
        {
            t = GetComponent<Text>();
        }

        bool hasJoyPad
        {
            get
            {
                bool ret = false;
                // Input.GetJoystickNames can keep empty entries for pads that were unplugged, so
                // only a non-empty name counts as connected.
                foreach ( string r in Input.GetJoystickNames() )
                {
                    if ( !string.IsNullOrEmpty(r) )
                    {
                        ret = true;
                        break;
                    }
                }
                return ret;
            }
        }

        void Update()
        {
            if ( hasJoyPad )
                t.text = joypad;
            else if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
                t.text = android;
            else
                t.text = keyboard;

            // hasChanged is raised every frame, so code that watches this transform always sees a
            // change.
            transform.hasChanged = true;
        }
    }
}
