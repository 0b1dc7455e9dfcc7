using UnityEngine;
using UnityEngine.UI;
using SylaLio.PagingPipeline;

namespace SylaLio
{
    /// <summary>
    /// One option of a DropDownExtension. Its Toggle turning on selects it; Select colours its
    /// label with the dropdown's selected or unselected theme.
    /// </summary>
    public class DropdownItem : MonoBehaviour
    {
        public DropDownExtension dropdown;
        public Text label;

        /// <summary>
        /// Each copy registers its own listener, since Instantiate does not copy runtime listeners.
        /// </summary>
        void Awake()
        {
            Toggle toggle = GetComponent<Toggle>();
            if (toggle)
            {
                toggle.onValueChanged.AddListener(OnToggle);
            }
        }

        void OnToggle(bool on)
        {
            // SelectOption turns the toggle on itself; by then this item is the value, so the
            // second call only closes the list.
            if (on && dropdown)
            {
                dropdown.SelectOption(this);
            }
        }

        /// <summary>
        /// A missing theme leaves the label colour as it is.
        /// </summary>
        public void Select(bool selected)
        {
            ScriptableThemeList theme = selected ? dropdown.textSelectedColor : dropdown.textUnselectedColor;
            if (label && theme)
            {
                label.color = theme.GetColor();
            }
        }
    }
}
