// Stand-in for the UI tween package's sprite tween (outside code, not rebuilt): steps the Image through a list of sprites.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the Sprites in turn on the object's Image: the first at From, the last at To.
/// </summary>
public class UISpriteTween : UITweenBase
{
    public Sprite[] Sprites = new Sprite[0];

    protected override void ApplyTween(float eased, float linear)
    {
        if (Sprites == null || Sprites.Length == 0)
        {
            return;
        }
        Image image = GetComponent<Image>();
        if (image == null)
        {
            return;
        }
        int index = (int)(eased * Sprites.Length);
        if (index >= Sprites.Length) index = Sprites.Length - 1;
        if (index < 0) index = 0;
        image.sprite = Sprites[index];
    }
}
