using System;
using UnityEngine;
using SylaLio;

/// <summary>
/// FadeManager always pairs Quart with EaseType.InOut when easing is on.
/// </summary>
public enum EaseFunc
{
    Linear,
    Quard,
    Quart,
    EaseSin,
    EaseCos,
    Quint,
    Sinh,
    Atan,
    Sqrt,
    Log
}

public enum EaseType
{
    In,
    Out,
    InOut,
    Dome,
    Cloche
}

/// <summary>
/// Maps a progress t, clamped to 0..1, to an eased factor. In, Out and InOut go from 0 to 1: In
/// starts slow and Out ends slow for every curve. Dome and Cloche go 0 -> 1 -> 0 and peak at
/// t = .5: a Dome rises with Out, like an arch, steep at its feet and round at its top; a Cloche
/// rises with InOut, like a bell, flat at its feet and at its top.
/// </summary>
public static class Easer
{
    public static float Ease(float t, EaseType type, EaseFunc func)
    {
        double x = Mathf.Clamp01(t);
        switch (type)
        {
            case EaseType.In:
                return (float)In(x, func);
            case EaseType.Out:
                return (float)Out(x, func);
            case EaseType.InOut:
                return (float)InOut(x, func);
            case EaseType.Dome:
                return (float)Out(1 - Math.Abs(2 * x - 1), func);
            default:
                return (float)InOut(1 - Math.Abs(2 * x - 1), func);
        }
    }

    public static float Ease(float t, EaseFunc func, EaseType type)
    {
        return Ease(t, type, func);
    }

    /// <summary>
    /// Eases each axis with its own type and curve.
    /// </summary>
    public static Vector3 Ease(float t, Vector3EaseType type, Vector3EaseFunc func)
    {
        return new Vector3(Ease(t, type.x, func.x), Ease(t, type.y, func.y), Ease(t, type.z, func.z));
    }

    /// <summary>
    /// Ease with its midpoint moved to t = p: the peak of a Dome or Cloche, the halfway point of
    /// the others. p = .5 gives Ease itself; p = .3 rises in the first 30 % and falls in the rest.
    /// </summary>
    public static float EaseBrush(float t, float p, EaseType type, EaseFunc func)
    {
        t = Mathf.Clamp01(t);
        return Ease(t <= p ? t / p * .5f : .5f + (t - p) / (1 - p) * .5f, type, func);
    }

    /// <summary>
    /// A Dome with a flat top: it rises with Out over the first p, holds 1, and falls back over
    /// the last p. p = .5 gives the plain Dome.
    /// </summary>
    public static float EaseCustomDome(float t, float p, EaseFunc func)
    {
        t = Mathf.Clamp01(t);
        return Ease(Math.Min(t, 1 - t) / p, EaseType.Out, func);
    }

    static double InOut(double x, EaseFunc func)
    {
        return x < .5 ? In(2 * x, func) / 2 : 1 - In(2 - 2 * x, func) / 2;
    }

    static double Out(double x, EaseFunc func)
    {
        return 1 - In(1 - x, func);
    }

    /// <summary>
    /// Each curve goes from 0 to 1 and starts slow. Atan, Sqrt and Log are concave, so their In is
    /// the mirror of the function and their Out is the function itself: Log Out is log10(1 + 9x).
    /// EaseCos is the half cosine wave, slow at both ends.
    /// </summary>
    static double In(double x, EaseFunc func)
    {
        switch (func)
        {
            case EaseFunc.Quard:
                return x * x;
            case EaseFunc.Quart:
                return Math.Pow(x, 4);
            case EaseFunc.Quint:
                return Math.Pow(x, 5);
            case EaseFunc.EaseSin:
                return 1 - Math.Cos(x * Math.PI / 2);
            case EaseFunc.EaseCos:
                return (1 - Math.Cos(x * Math.PI)) / 2;
            case EaseFunc.Sinh:
                return Math.Sinh(3 * x) / Math.Sinh(3);
            case EaseFunc.Atan:
                return 1 - Math.Atan(5 * (1 - x)) / Math.Atan(5);
            case EaseFunc.Sqrt:
                return 1 - Math.Sqrt(1 - x);
            case EaseFunc.Log:
                return 1 - Math.Log10(1 + 9 * (1 - x));
            default:
                return x;
        }
    }
}
