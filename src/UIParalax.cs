/*
 * Pans this RectTransform from a normalized scroll value. The viewport width is read once in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIParalax : MonoBehaviour {

    public RectTransform ViewPort;

    private RectTransform rect;

    private float ViewPortWidth;

	void Start () {
        rect = GetComponent<RectTransform>();

        ViewPortWidth = ViewPort.rect.width;
	}

    public void OnValueChanged(Vector2 value)
    {
        // An x value of 1 shifts left by the width beyond the viewport: 1200 wide content in an
        // 800 viewport moves to -400.
        rect.anchoredPosition = new Vector2((-1.0f) * value.x * (rect.rect.width - ViewPortWidth), value.y * rect.rect.height);
    }
}
