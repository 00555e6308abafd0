/*
 * Popup that shows an amount text and, on close, raises closeAdvice if anything subscribed; it
 * does not hide itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopupCodeMarket : MonoBehaviour
{
    public Text amount;

    public System.Action closeAdvice;

    public void setAmount(string amountText)
    {
        amount.text = amountText;
    }

    public void closePopup()
    {
        if (closeAdvice != null)
        {
            closeAdvice();
        }
    }
}
