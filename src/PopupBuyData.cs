/*
 * Holds a purchase popup's description and price labels and sets their text on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBuyData : MonoBehaviour
{
    public Text description;
    public Text price;

    public void setDescription(string text)
    {
        description.text = text;
    }

    public void setPrice(string text)
    {
        price.text = text;
    }
}
