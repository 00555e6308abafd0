/*
 * Sets this RectTransform's x and y scale to scale, or back to 1, with z kept at 1.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour 
{
    public float scale;
    
    public void ScaleImage()
    {
        GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
    }

    public void UnscaleImage()
    {
        GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }
}
