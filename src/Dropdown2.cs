/*
 * Implements a dropdown whose options are copies of one hidden template Toggle, stored in options
 * by option text. Awake turns item into that template, so it has to run before any AddOption. The
 * add, activate and disable methods change which copies exist or are shown, then call Align, which
 * stacks the visible rows and raises OnCountChange. SelectOption records the choice, updates
 * dropdownLabel, fires onValueChanged and closes the list. A press on this object toggles the
 * list, and LateUpdate closes it when a press lands outside dropdownRectCollider.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SylaLio.PagingPipeline;

namespace SylaLio
{
    [AddComponentMenu("UI/DropdownExtended", 36)]
    public class DropDownExtension : MoreBehaviour, IPointerDownHandler
    {
        public ExtendedDropdownEvent onValueChanged = new ExtendedDropdownEvent();

        /// <summary>
        /// Maps option text to its row GameObject. Align, GetIndexOf and the selection methods all
        /// walk it in dictionary enumeration order, not in sibling order.
        /// </summary>
        [HideInInspector]
        public Dictionary<string, GameObject> options = new Dictionary<string, GameObject>();

        [SerializeField]
        Text dropdownLabel;

        [SerializeField]
        RectTransform dropdownRectCollider;

        [SerializeField]
        GameObject template;

        public Toggle item;
        [SerializeField]
        Text label;
        [SerializeField]
        Image checkMark;

        public DropdownItem lastValue;
        public DropdownItem value;

        /// <summary>
        /// When true, options listed in initialOptions stay shown in SetActiveOptionList and are
        /// not counted as hidden by Reorder.
        /// </summary>
        [SerializeField]
        bool keepinit = true;
        public List<string> initialOptions;

        public int count;
        public int activeCount;

        public ScriptableThemeList textSelectedColor;
        public ScriptableThemeList textUnselectedColor;

        public bool isActive { get { return template.activeInHierarchy; } }

        public DropDownChange OnCountChange;

        /// <summary>
        /// Set by OnPointerDown when a press opens the list, so that LateUpdate in the same frame
        /// does not take that press as an outside press and close the list again. It is cleared
        /// every LateUpdate.
        /// </summary>
        bool tookFocus = false;
        bool hasFocus = false;

        protected void Awake()
        {
            // Without an explicit collider, presses are tested against the template's own rect.
            if (!dropdownRectCollider)
            {
                dropdownRectCollider = template.transform.ToRect();
            }

            if (checkMark)
            {
                checkMark.CrossFadeAlpha(0, 0, true);
            }

            label.text = "";
            // The new ToggleGroup on the rows' parent has allowSwitchOff off, so turning one row
            // on switches the others off.
            item.group = item.transform.parent.gameObject.AddComponent<ToggleGroup>();

            item.group.allowSwitchOff = false;
            // The original item stays hidden and off; it serves only as the source that AddOption
            // duplicates.
            item.gameObject.SetActive(false);
            item.isOn = false;

            DropdownItem di = item.gameObject.AddComponent<DropdownItem>();
            di.dropdown = this;
            di.label = label;

            if (initialOptions.Count > 0)
            {
                ResetOptions();

                SelectOption(options[initialOptions[0]].GetComponent<DropdownItem>());
            }
        }

        /// <summary>
        /// True when any mouse button, or a touch, begins this frame inside this object's rect.
        /// </summary>
        bool TouchIn
        {
            get
            {
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
                {
                    if (RectTransformUtility.RectangleContainsScreenPoint(transform.ToRect(), Input.mousePosition))
                    {
                        return true;
                    }
                }

                foreach (var t in Input.touches)
                {
                    if (t.phase == TouchPhase.Began)
                    {
                        if (RectTransformUtility.RectangleContainsScreenPoint(transform.ToRect(), t.position))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Tests the same presses as TouchIn, but against dropdownRectCollider, and is true when
        /// the press begins outside it.
        /// </summary>
        bool TouchOut
        {
            get {
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
                {
                    if (!RectTransformUtility.RectangleContainsScreenPoint(dropdownRectCollider, Input.mousePosition))
                    {
                        return true;
                    }
                }

                foreach (var t in Input.touches)
                {
                    if (t.phase == TouchPhase.Began)
                    {
                        if (!RectTransformUtility.RectangleContainsScreenPoint(dropdownRectCollider.ToRect(), t.position))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Closes the open list on a press outside it, except in the frame in which OnPointerDown
        /// opened it. The EventSystem handles pointer events during Update, so tookFocus is already
        /// set by the time this runs.
        /// </summary>
        void LateUpdate()
        {
            if (!tookFocus && isActive && TouchOut)
            {
                template.SetActive(false);
            }

            tookFocus = false;
        }
        
        public virtual void OnPointerDown(PointerEventData pointerEventData)
        {
            // tookFocus is true only when this press opens the list, not when it closes it.
            tookFocus = !template.activeSelf;
            template.SetActive(!template.activeSelf);
        }
        


        /// <summary>
        /// Returns the first T found on t or on one of its ancestors, or null once the root has
        /// none.
        /// </summary>
        T GetInParents<T>(Transform t) where T : class
        {
            if (t.gameObject.GetComponent<T>() != null)
            {
                return t.GetComponent<T>();
            }

            if (t.parent != null)
            {
                return GetInParents<T>(t.parent);
            }
            return null;
        }

        /// <summary>
        /// Moves each known option to its place in ordered. Unknown names are skipped, and unless
        /// keepinit holds and they are initial options, they pull later rows up by one. Example:
        /// ordered [a, x, b] with x unknown and not initial puts a at sibling 0 and b at sibling 1;
        /// if x is a kept initial option, b goes to 2.
        /// </summary>
        public void Reorder(List<string> ordered)
        {
            int hiddenOnes = 0;
            for (int i = 0; i < ordered.Count; i++)
            {
                if (!options.ContainsKey(ordered[i]))
                {
                    if (!keepinit || !initialOptions.Contains(ordered[i]))
                    {
                        hiddenOnes += 1;
                    }
                    continue;
                }
                options[ordered[i]].transform.SetSiblingIndex(i - hiddenOnes);
            }
        }

        /// <summary>
        /// Destroys every row object and empties options. The template item is not in the
        /// dictionary, so it survives.
        /// </summary>
        public void ClearOptions()
        {
            foreach (var o in options)
            {
                if (o.Value != null)
                {
                    Destroy(o.Value);
                }
            }
            options?.Clear();
        }

        public void ResetOptions()
        {
            ClearOptions();
            AddOptions(initialOptions);
        }

        /// <summary>
        /// A new name gets a duplicated row and a known name is shown again, so a name listed twice
        /// yields a single row.
        /// </summary>
        public void AddOptions(List<string> _options)
        {
            foreach (string o in _options)
            {
                if (!options.ContainsKey(o))
                {
                    options.Add(o, AddOption(o));
                } else
                {
                    options[o].SetActive(true);
                }
            }
            Align();
        }

        /// <summary>
        /// Each bool sets the row's active state, for new rows and existing rows alike.
        /// </summary>
        public void AddOptions(List< KeyValuePair<string, bool>> _options)
        {
            foreach (var o in _options)
            {
                if (!options.ContainsKey(o.Key))
                {
                    options.Add(o.Key, AddOption(o.Key,o.Value));
                } else
                {
                    options[o.Key].SetActive(o.Value);
                }
            }
            Align();
        }

        GameObject AddOption(string s, bool enabled = true)
        {
            // The shared label is set before duplicating, so the new row is created while the
            // template shows this option's text.
            label.text = s;
            Debug.Log("Adding : " + s.red() + enabled.ToString());
            GameObject copy = item.gameObject.Duplicate();
            copy.SetActive(enabled);            
            copy.name = s;
            // After the copy is made, clears the selected state of the template's DropdownItem.
            DropdownItem templateItem = item.GetComponent<DropdownItem>();
            if (templateItem)
            {
                templateItem.Select(false);
            }
            return copy;
        }

        public void SetActiveOptionList(List<string> _options)
        {
            

            foreach (var o in options)
            {
                // A row stays shown if it is in _options, or if keepinit holds and it is an
                // initial option. Every other row is hidden.
                o.Value.SetActive(_options.Contains(o.Key) || (keepinit && initialOptions != null && initialOptions.Contains(o.Key)));
            }
            Align();
        }

        public void ActivateOptions(List<string> _options)
        {
         
            foreach (string s in _options)
            {
               
                if (options.ContainsKey(s))
                {
                    options[s].SetActive(true);
                }
            }
            Align();
        }

        public void DisableOptions(List<string> _options)
        {
            foreach (string s in _options)
            {
                if (options.ContainsKey(s))
                {
                    options[s].SetActive(false);
                    // If the hidden row was the selection, the first still-active row is selected
                    // instead. The hidden row is skipped by that search because it was deactivated
                    // just above.
                    if (value == options[s].GetComponent<DropdownItem>())
                    {
                        
                        SelectActiveOption(0);
                    }
                }
            }
            Align();
        }

        /// <summary>
        /// Stacks the visible rows from the top in dictionary order, each one row height below the
        /// one before. Example: rows a, b and c of height 30 with b hidden put a at y 0 and c at y
        /// -30, giving activeCount 2.
        /// </summary>
        public void Align()
        {
            int visibleRows = 0;
            for (int i = 0; i < options.Count; i++)
            {
                RectTransform rect = options.ElementAt(i).Value.transform.ToRect();
                if (rect.gameObject.activeSelf)
                {
                    rect.localPosition = new Vector3(rect.localPosition.x, -rect.rect.height * visibleRows);
                    visibleRows++;
                }
            }

            count = options.Count;
            activeCount = visibleRows;
            
            if (OnCountChange != null) OnCountChange(activeCount);
        }

        /// <summary>
        /// Returns the index in options counting hidden rows too, or -1 when the name is absent.
        /// </summary>
        public int GetIndexOf(string optionName)
        {
            for (int i = 0; i < options.Count; i++)
            {
                if (optionName == options.Keys.ElementAt(i))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Counts every entry, shown or hidden, so it returns the same index as GetIndexOf.
        /// </summary>
        public int GetIndexOfActive(string optionName)
        {
            int a = 0;
            foreach (var o in options)
            {
                if (o.Key == optionName)
                {
                    return a;
                }
                a++;
            }
            return -1;
        }

        /// <summary>
        /// value counts active rows only. An index past the last active row selects nothing.
        /// </summary>
        public void SelectActiveOption(int value) 
        {
            int a = 0;
            foreach (var o in options)
            {
                if (o.Value.activeSelf)
                {
                    if (a == value)
                    {
                        SelectOption(o.Value.GetComponent<DropdownItem>());
                        return;
                    }
                    a++;
                }
            }
        }

        /// <summary>
        /// Takes the same walk as SelectActiveOption, with value as a position among active rows.
        /// </summary>
        public void SelectOption(int value)
        {
            int a = 0;
            foreach (var o in options)
            {
                if (o.Value.activeSelf)
                {
                    if (a == value)
                    {
                        SelectOption(o.Value.GetComponent<DropdownItem>());
                        return;
                    }
                    a++;
                }
            }
        }
        

        /// <summary>
        /// Always closes the list, but only a different item changes the selection. The previous
        /// and current items are both deselected. The new item is then selected and its Toggle set
        /// on, which lets the ToggleGroup switch the rest off.
        /// </summary>
        public void SelectOption(DropdownItem newItem)
        {           
            if (value != newItem)
            {
                if (lastValue)
                {
                    lastValue.Select(false);
                    
                }
                lastValue = value;
                if (lastValue)
                {
                    lastValue.Select(false);
                }
                value = newItem;
                if (value)
                {
                    value.Select(true);
                }


                if (value)
                {
                    value.GetComponent<Toggle>().isOn = true;
                }

                // The index is looked up by the item's label text, so the event fires only when
                // that text is an option key, and the index counts hidden rows.
                if (GetIndexOf(value.label.text) >= 0)
                {
                    onValueChanged.Invoke(value, GetIndexOf(value.label.text));
                }

                dropdownLabel.text = value.label.text;
            }
            template.SetActive(false);
        }
    }

    /// <summary>
    /// Carries the selected DropdownItem and its index from GetIndexOf. It is serializable so
    /// listeners can be assigned in the Inspector.
    /// </summary>
    [System.Serializable]
    public class ExtendedDropdownEvent : UnityEvent<DropdownItem, int>
    {
    }

}
