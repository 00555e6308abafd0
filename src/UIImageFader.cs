/*
 * Sends play, reverse and toggle to every UIColorTween in ImageTweens, so a group of images fades
 * together from one call.
 */
using UnityEngine;

public class UIImageFader : MonoBehaviour
{
    public UIColorTween[] ImageTweens;

    public void PlayTween()
    {
        foreach(var t in ImageTweens)
        {
            t.PlayTween();
        }
    }

    public void ReverseTween()
    {
        foreach (var t in ImageTweens)
        {
            t.ReverseTween();
        }
    }

    public void ToggleTween()
    {
        foreach (var t in ImageTweens)
        {
            t.ToggleTween();
        }
    }
}
