// Stand-in for the UI tween package's easing enum (outside code, not rebuilt): the curves a UI tween can follow.

/// <summary>
/// Easing curves of the UI tween components (UIPositionTween, UIColorTween, ...).
/// </summary>
public enum EaseType
{
    Linear,
    EaseInQuad,
    EaseOutQuad,
    EaseInOutQuad,
    EaseInCubic,
    EaseOutCubic,
    EaseInOutCubic,
    EaseInSine,
    EaseOutSine,
    EaseInOutSine,
    EaseInExpo,
    EaseOutExpo,
    EaseInOutExpo,
    EaseInBack,
    EaseOutBack,
    EaseInOutBack,
    EaseOutBounce,
    EaseInElastic,
    EaseOutElastic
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
        const float back = 1.70158f;
        switch (ease)
        {
            case EaseType.EaseInQuad: return t * t;
            case EaseType.EaseOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.EaseInCubic: return t * t * t;
            case EaseType.EaseOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.EaseInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case EaseType.EaseInSine: return 1f - (float)System.Math.Cos(t * System.Math.PI / 2.0);
            case EaseType.EaseOutSine: return (float)System.Math.Sin(t * System.Math.PI / 2.0);
            case EaseType.EaseInOutSine: return (float)(-(System.Math.Cos(System.Math.PI * t) - 1.0) / 2.0);
            case EaseType.EaseInExpo: return (float)System.Math.Pow(2.0, 10.0 * t - 10.0);
            case EaseType.EaseOutExpo: return 1f - (float)System.Math.Pow(2.0, -10.0 * t);
            case EaseType.EaseInOutExpo:
                return t < 0.5f ? (float)System.Math.Pow(2.0, 20.0 * t - 10.0) / 2f : (2f - (float)System.Math.Pow(2.0, -20.0 * t + 10.0)) / 2f;
            case EaseType.EaseInBack: return (back + 1f) * t * t * t - back * t * t;
            case EaseType.EaseOutBack:
                {
                    float u = t - 1f;
                    return 1f + (back + 1f) * u * u * u + back * u * u;
                }
            case EaseType.EaseInOutBack:
                {
                    float c = back * 1.525f;
                    return t < 0.5f
                        ? (2f * t) * (2f * t) * ((c + 1f) * 2f * t - c) / 2f
                        : ((2f * t - 2f) * (2f * t - 2f) * ((c + 1f) * (2f * t - 2f) + c) + 2f) / 2f;
                }
            case EaseType.EaseOutBounce: return Bounce(t);
            case EaseType.EaseInElastic:
                return (float)(-System.Math.Pow(2.0, 10.0 * t - 10.0) * System.Math.Sin((t * 10.0 - 10.75) * (2.0 * System.Math.PI / 3.0)));
            case EaseType.EaseOutElastic:
                return (float)(System.Math.Pow(2.0, -10.0 * t) * System.Math.Sin((t * 10.0 - 0.75) * (2.0 * System.Math.PI / 3.0)) + 1.0);
            default: return t;
        }
    }

    private static float Bounce(float t)
    {
        const float n = 7.5625f;
        const float d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
