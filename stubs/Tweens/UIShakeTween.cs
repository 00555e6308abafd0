// Stand-in for the UI tween package's shake tween (outside code, not rebuilt): shakes the object around where it stands.
using UnityEngine;

/// <summary>
/// Shakes the object's anchoredPosition around the place it had when the shake began, by up to
/// Strength, Frequency times a second, fading out; the object is back in place when it ends.
/// </summary>
public class UIShakeTween : UITweenBase
{
    public Vector2 Strength = new Vector2(10f, 10f);
    public float Frequency = 12f;

    private Vector2 m_Origin;
    private bool m_Shaking = false;

    protected override void OnTweenBegin(int direction)
    {
        if (!m_Shaking)
        {
            m_Origin = GetPosition();
            m_Shaking = true;
        }
    }

    protected override void OnTweenEnd(int direction)
    {
        if (m_Shaking)
        {
            SetPosition(m_Origin);
            m_Shaking = false;
        }
    }

    protected override void ApplyTween(float eased, float linear)
    {
        if (!m_Shaking)
        {
            return;
        }
        float fade = 1f - eased;
        double phase = linear * Duration * Frequency * 2.0 * System.Math.PI;
        Vector2 offset = new Vector2(
            Strength.x * fade * (float)System.Math.Sin(phase),
            Strength.y * fade * (float)System.Math.Sin(phase * 1.3 + 0.5));
        SetPosition(m_Origin + offset);
    }

    private Vector2 GetPosition()
    {
        RectTransform rect = transform as RectTransform;
        if (rect != null)
        {
            return rect.anchoredPosition;
        }
        return new Vector2(transform.localPosition.x, transform.localPosition.y);
    }

    private void SetPosition(Vector2 value)
    {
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
