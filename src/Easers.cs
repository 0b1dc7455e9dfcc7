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
