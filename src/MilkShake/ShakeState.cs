/*
 * Names the phases of a shake: fading in, sustained, fading out, stopped.
 */
using UnityEngine;

namespace MilkShake
{
    public enum ShakeState
    {
        FadingIn,
        Sustained,
        FadingOut,
        Stopped
    }
}
