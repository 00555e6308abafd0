// Stand-in for the UI tween package's position tween (outside code, not rebuilt): moves the RectTransform's anchoredPosition.
using UnityEngine;

/// <summary>
/// Moves the object's anchoredPosition (localPosition if it has no RectTransform) from From to To.
/// </summary>
public class UIPositionTween : UITweenBase
{
    public Vector2 From;
    public Vector2 To;

    protected override void ApplyTween(float eased, float linear)
    {
        Vector2 value = From + (To - From) * eased;
        RectTransform rect = transform as RectTransform;
        if (rect != null)
        {
            rect.anchoredPosition = value;
        }
        else
        {
            transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z);
        }
    }
}
