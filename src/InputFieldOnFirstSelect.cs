/*
 * On select, stores the field's current text, shows text in its place when text is not empty, and
 * raises onFirstSelect. On deselect, if what is typed is a prefix of text, including an empty
 * field, the stored text is put back and the component stays. Otherwise the component destroys
 * itself, so later selections leave the field alone.
 */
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

        InputField inputField;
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
            inputField = GetComponent<InputField>();
            input = inputField.text;
            if (!string.IsNullOrEmpty(text))
                inputField.text = text;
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
            // With "new input here", leaving "new" or nothing restores the old text, while "hello"
            // removes this component.
            if (text.StartsWith(inputField.text))
            {
                inputField.text = input;
                return;
            }
            Remove();
        }
    }
}
