// Stand-in for the UI tween package's alpha tween (outside code, not rebuilt): fades a CanvasGroup (or the Image/Text alpha).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the object's CanvasGroup alpha from From to To; without a CanvasGroup, the alpha of its
/// Image or Text.
/// </summary>
public class UIAlphaTween : UITweenBase
{
    public float From = 0f;
    public float To = 1f;

    protected override void ApplyTween(float eased, float linear)
    {
        float value = From + (To - From) * eased;
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = value;
            return;
        }
        Image image = GetComponent<Image>();
        if (image != null)
        {
            Color c = image.color;
            image.color = new Color(c.r, c.g, c.b, value);
        }
        Text text = GetComponent<Text>();
        if (text != null)
        {
            Color c = text.color;
            text.color = new Color(c.r, c.g, c.b, value);
        }
    }
}
