/*
 * Each frame, sets the alpha of the linked image and text parts from how far this object sits
 * horizontally from the centre of the scroll view's viewport.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaControl : MonoBehaviour {

    public Image back;
    public Text name;
    public Text OverText;
    public Image Pocoyo;
    public ScrollRect _sr;
    
    void Update()
    {
        Vector3 viewportPosition = _sr.viewport.InverseTransformPoint(transform.position);
        // The x offset is divided by half the viewport width and then clamped, so the centre gives
        // alpha 1 and either edge or beyond gives 0; for a width of 400, x = 100 gives 1 - 0.5 =
        // 0.5.
        float alpha = 1 - Mathf.Clamp01(Mathf.Abs(viewportPosition.x / (_sr.viewport.rect.width / 2)));

        if (back != null)
            back.color = new Color(back.color.r, back.color.g, back.color.b, alpha);

        if (name != null)
            name.color = new Color(name.color.r, name.color.g, name.color.b, alpha);

        if (OverText != null)
            OverText.color = new Color(OverText.color.r, OverText.color.g, OverText.color.b, alpha);

        if (Pocoyo != null)
            Pocoyo.color = new Color(Pocoyo.color.r, Pocoyo.color.g, Pocoyo.color.b, alpha);
    }
}
