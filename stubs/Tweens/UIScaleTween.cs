// Stand-in for the UI tween package's scale tween (outside code, not rebuilt): scales the transform.
using UnityEngine;

/// <summary>
/// Scales the object's localScale from From to To.
/// </summary>
public class UIScaleTween : UITweenBase
{
    public Vector3 From = Vector3.zero;
    public Vector3 To = Vector3.one;

    protected override void ApplyTween(float eased, float linear)
    {
        transform.localScale = From + (To - From) * eased;
    }
}
