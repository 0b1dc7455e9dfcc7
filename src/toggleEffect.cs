/*
 * Pairs a UI Graphic with plain colours for its on, off and disabled states.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [Serializable]
    public struct toggleEffect
    {
        public Graphic graphic;
        public Color onColor, offColor, disableNOnColor, disableNOffColor;
    }
}
