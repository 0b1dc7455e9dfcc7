/*
 * Pairs a UI Graphic with theme-list entries for its on, off, and disabled on and off states.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.PagingPipeline
{
    [Serializable]
    public struct scriptableToggleEffect
    {
        public Graphic graphic;
        public ScriptableThemeList onColor, offColor, disableNOnColor, disableNOffColor;
    }
}
