/*
 * Confirmation popup that forwards its buttons to subscribers: confirm raises acceptBuy, and close
 * plays a sound and raises noAcceptBuy, doing nothing more when no one has subscribed.
 */
using UnityEngine;

public class PopUpMarketGems : MonoBehaviour
{
    public System.Action acceptBuy;
    public System.Action noAcceptBuy;

    public void confirm()
    {
        if (acceptBuy != null)
        {
            acceptBuy();
        }
    }

    public void close()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_2);
        if (noAcceptBuy != null)
        {
            noAcceptBuy();
        }
    }
}
