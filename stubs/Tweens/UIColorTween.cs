// Stand-in for the UI tween package's color tween (outside code, not rebuilt): tints the UI Image or Text.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the color of the object's Image or Text from From to To.
/// </summary>
public class UIColorTween : UITweenBase
{
    public Color From = new Color(1f, 1f, 1f, 0f);
    public Color To = Color.white;

    protected override void ApplyTween(float eased, float linear)
    {
        Color value = new Color(
            From.r + (To.r - From.r) * eased,
            From.g + (To.g - From.g) * eased,
            From.b + (To.b - From.b) * eased,
            From.a + (To.a - From.a) * eased);
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.color = value;
        }
        Text text = GetComponent<Text>();
        if (text != null)
        {
            text.color = value;
        }
    }
}
