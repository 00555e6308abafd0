// Stand-in for the UI tween package's easing enum (outside code, not rebuilt): the curves a UI tween can follow.

/// <summary>
/// Easing curves of the UI tween components (UIPositionTween, UIColorTween, ...).
/// </summary>
public enum EaseType
{
    Linear,
    EaseInExpo
}

/// <summary>
/// Maps a linear fraction 0..1 to the eased fraction of an EaseType.
/// </summary>
public static class EaseTypeCurves
{
    public static float Evaluate(EaseType ease, float t)
    {
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        switch (ease)
        {
            case EaseType.EaseInExpo: return (float)System.Math.Pow(2.0, 10.0 * t - 10.0);
            default: return t;
        }
    }
}
