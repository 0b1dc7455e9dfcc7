using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SylaLio
{
    [RequireComponent(typeof(InputField))]
    public class InputFieldOnFirstSelect : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        public string text = "new input here";
        public UnityEvent onFirstSelect;
        string input;

        InputField IF;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnSelect(BaseEventData eventData)
        {
            // Only fetched here, so OnDeselect depends on an earlier OnSelect.
            IF = GetComponent<InputField>();
            input = IF.text;
            if (!string.IsNullOrEmpty(text))
                IF.text = text;
            onFirstSelect.Invoke();
        }

        void Remove(string nString)
        {
            Destroy(this);
        }

        void Remove()
        {
            Destroy(this);
        }
        public void OnDeselect(BaseEventData eventData)
        {
            if (text.StartsWith(IF.text))
            {
                IF.text = input;
                return;
            }
            Remove();
        }
    }
}
