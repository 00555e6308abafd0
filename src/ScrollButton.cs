/*
 * While a button is held, scrolls a ScrollRect horizontally by step every frequency seconds,
 * starting immediately on Pressed and stopping on Released.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ScrollButton : MonoBehaviour
{
    public ScrollRect scrollRect;
    public float step;
    public float frequency;

    public void Pressed()
    {
        // InvokeRepeating finds the method by its name, so renaming increment stops the scrolling.
        InvokeRepeating("increment", 0, frequency);
    }

    public void Released()
    {
        CancelInvoke("increment");
    }

    public void increment()
    {
        Debug.Log("increment" + gameObject.name);
        scrollRect.horizontalNormalizedPosition += step;
    }
}
