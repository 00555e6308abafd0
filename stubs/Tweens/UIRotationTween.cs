// Stand-in for the UI tween package's rotation tween (outside code, not rebuilt): turns the transform.
using UnityEngine;

/// <summary>
/// Turns the object's localEulerAngles from From to To (degrees, no wrapping, so 0 to 360 is a full turn).
/// </summary>
public class UIRotationTween : UITweenBase
{
    public Vector3 From;
    public Vector3 To;

    protected override void ApplyTween(float eased, float linear)
    {
        transform.localEulerAngles = From + (To - From) * eased;
    }
}
