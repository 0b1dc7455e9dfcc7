/*
 * Declares callbacks for a focus change and for focusing a FrameMaster, with an optional WayIn.
 */
using UnityEngine;

namespace SylaLio
{
    public delegate void FocusChange();
    public delegate void FocusOnTarget(FrameMaster focusTo, WayIn? way = null);
}
