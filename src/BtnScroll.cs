/*
 * Forwards each scroll button press to ScrollFood, passing the opposite button's name.
 */
using UnityEngine;

public class BtnScroll : MonoBehaviour {

    public ScrollFood scrollFood;

    public void pressLeftButton() {
        scrollFood.pressButtons("btn_Right");
    }

    public void pressRightButton() {
        scrollFood.pressButtons("btn_Left");
    }

}
