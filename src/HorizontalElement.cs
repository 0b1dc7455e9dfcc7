/*
 * Registers this object with the HorizontalLayout on its parent while it is enabled, adding that
 * layout to the parent if it has none. It removes itself when disabled or destroyed, so its
 * siblings are laid out again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class HorizontalElement : MonoBehaviour
    {
        HorizontalLayout hl;

        void Awake()
        {
            // The layout is looked up once here; a later change of parent keeps the old reference.
            hl = transform.parent.GetComponent<HorizontalLayout>();
            if (hl == null)
            {
                hl = transform.parent.gameObject.AddComponent<HorizontalLayout>();
            }
        }

        void OnEnable()
        {
            hl?.Add(this);
        }


        void OnDisable()
        {
            hl?.Remove(this);
        }

        void OnDestroy()
        {
            hl?.Remove(this);
        }
    }
}
