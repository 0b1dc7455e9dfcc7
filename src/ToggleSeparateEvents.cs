/*
 * Splits the value changes of the Toggle on this object into onValueTrue and onValueFalse,
 * listening from Awake until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SylaLio
{
    public class ToggleSeparateEvents : MonoBehaviour
    {
        Toggle toggle;
        public UnityEvent onValueTrue;
        public UnityEvent onValueFalse;

        void Awake()
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(CallEvent);
        }
        void OnDestroy()
        {
            toggle.onValueChanged.RemoveListener(CallEvent);
        }

        void CallEvent(bool b)
        {
            (b ? onValueTrue : onValueFalse).Invoke();
        }
    }
}
