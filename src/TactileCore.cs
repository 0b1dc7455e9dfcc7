/*
 * Defines shared serializable enums for the SylaLio components: direction axes, timing relative to
 * an action, child alignment, rounding modes, line smoothing variants, tactile feedback behaviours
 * and platform masks.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace SylaLio
{
    [Serializable]
    public enum DirectionAxis
    {
        x,
        y,
        z
    }
    public enum Temporisation
    {
        Before,
        While,
        After
    }
    [Serializable]
    public enum ChildAlignment
    {
        Left,
        Center,
        Right
    }
    [Serializable]
    public enum MathApprox
    {
        Round,
        Floor,
        Ceil,
        None
    }
    [Serializable]
    public enum LineSmoothType
    {
        Smooth,
        SmoothDirectionnal,
        SmoothAnchored,
        SmoothNormalizedEqual,
        SmoothNormalized,
        SmoothRelativeLast
    }
    public enum TactileBehaviour
    {
        rescale,
        squeeze,
        move,
        shrinkThenGrow
    }
    /// <summary>
    /// Each platform value has its own single bit and bit 0 is unused. All is a separate bit, not
    /// the combination of the other values, so a mask naming every platform differs from All.
    /// </summary>
    [Serializable]
    public enum PlateformMask
    {
        None      = 0b0_0000_0000,
        Mobile    = 0b0_0000_0010,//iOS, Android.
        Standalone= 0b0_0000_0100,//Windows, Mac, Linux
        UWP       = 0b0_0000_1000,//Universal Windows Platform
        WEBGL     = 0b0_0001_0000,
        Console   = 0b0_0010_0000,//PS4 PS5, Xbox Series X, Switch
        All       = 0b0_0100_0000,//all of them
    }
}
