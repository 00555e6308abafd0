/*
 * Builds the item list for one decoration type. It destroys the previous entries and creates one
 * prefab per data item under the scroll view's second child, filling in prices, labels and locked
 * or unlocked state. A press on an item calls `showNameDecoration`, which is gated by the parent's
 * tutorial step. For an owned or free item it briefly shows the item's label and records its name.
 * For a locked item it opens the purchase popup only if the pointer stayed still. Releasing undoes
 * the press highlight. The callbacks use an item's `index` to look it up in `listItems`, so that
 * index must equal the item's position in the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DecorationPanelCrtl : MonoBehaviour
{

    public GameObject objDecoration;
    public ScrollRect scrollRect;
    public DecorationData decorationData;
    public GameObject nameDecoration;
    public DecorationUI parent;

    private string actualName;
    private SGamePackageSave manager;
    private List<GameObject> listItems = new List<GameObject>();

    /// <summary>
    /// -1 means no item is pressed. It is set when an enabled item is shown and reset by
    /// `deactiveBounding`.
    /// </summary>
    private int currentPointerElement = -1;
    private Vector3 mousePosition;

    public void loadElements(DecorationData.DecorationType decoration)
    {
        manager = SGamePackageSave.GetInstance();

        destroyDecorationAndClear();

        List<DecorationData.DecorationItem> listdecoration = decorationData.getItemsByType(decoration);

        GameObject itemInstance;
        // Effect lists begin with a fixed "NoFX" entry at index 0. It is always enabled and its
        // lock overlay (child 0) is hidden. Any "NoFX" entries in the data are then removed so
        // that item does not appear twice.
        if (decoration == DecorationData.DecorationType.DT_EFFECTS)
        {
            Texture2D icon = Resources.Load("images/RedCross", typeof(Texture2D)) as Texture2D;
            itemInstance = Instantiate(objDecoration, scrollRect.transform.GetChild(1).transform);
            itemInstance.GetComponent<Image>().overrideSprite = Sprite.Create(icon, new Rect(0.0f, 0.0f, icon.width, icon.height), new Vector2(1.0f, 1.0f));
            itemInstance.GetComponent<DecorationItemInfo>().index = 0;
            itemInstance.GetComponent<DecorationItemInfo>().nameDecoration = "NoFX";            
            itemInstance.GetComponent<DecorationItemInfo>().labelDecoration = Translation.GetInstance().getString("71877db839eb165");
            itemInstance.GetComponent<DecorationItemInfo>().setScroll(scrollRect);
            itemInstance.GetComponent<DecorationItemInfo>().buttonDown += showNameDecoration;
            itemInstance.GetComponent<DecorationItemInfo>().buttonUp += unMarkElement;
            itemInstance.GetComponent<DecorationItemInfo>().itemEnabled = true;
            itemInstance.transform.GetChild(0).gameObject.SetActive(false);
            listItems.Add(itemInstance);

            // The index steps back after each removal, so adjacent "NoFX" entries all go.
            for (int i = 0; i < listdecoration.Count; i++)
            {
                if (listdecoration[i].name == "NoFX")
                {
                    listdecoration.RemoveAt(i);
                    i--;
                }
            }
        }

        // The placeholder gets no callbacks or item data. For effects it follows the "NoFX" entry:
        // data holding only "NoFX" shows "NoFX" and then the unavailable icon.
        if (listdecoration.Count == 0)
        {
            Texture2D icon = Resources.Load("images/Unavailable_icon", typeof(Texture2D)) as Texture2D;
            itemInstance = Instantiate(objDecoration, scrollRect.transform.GetChild(1).transform);
            itemInstance.GetComponent<Image>().overrideSprite = Sprite.Create(icon, new Rect(0.0f, 0.0f, icon.width, icon.height), new Vector2(1.0f, 1.0f));
            itemInstance.transform.GetChild(0).gameObject.SetActive(false);
            listItems.Add(itemInstance);
        }

        for (int i = 0; i < listdecoration.Count; i++)
        {
            itemInstance = Instantiate(objDecoration, scrollRect.transform.GetChild(1).transform);
            itemInstance.GetComponent<Image>().overrideSprite = listdecoration[i].icon;

            // For effects, the +1 offset keeps `index` equal to the position in `listItems`. For
            // example, data item 0 sits at `listItems[1]`, after the "NoFX" entry.
            if (decoration == DecorationData.DecorationType.DT_EFFECTS)
            {
                itemInstance.GetComponent<DecorationItemInfo>().index = i + 1;
            }
            else
            {
                itemInstance.GetComponent<DecorationItemInfo>().index = i;
            }

            itemInstance.GetComponent<DecorationItemInfo>().coins = listdecoration[i].coins;
            itemInstance.GetComponent<DecorationItemInfo>().gems = listdecoration[i].gems;
            itemInstance.GetComponent<DecorationItemInfo>().nameDecoration = listdecoration[i].name;
            itemInstance.GetComponent<DecorationItemInfo>().labelDecoration = Translation.GetInstance().getString(listdecoration[i].label);
            itemInstance.GetComponent<DecorationItemInfo>().setScroll(scrollRect);
            itemInstance.GetComponent<DecorationItemInfo>().buttonDown += showNameDecoration;
            itemInstance.GetComponent<DecorationItemInfo>().buttonUp += unMarkElement;
            // An item counts as enabled if the inventory reports it as bought. The next check also
            // enables any item whose coin and gem prices are both zero.
            itemInstance.GetComponent<DecorationItemInfo>().itemEnabled = manager.m_inventoryDecoration.IsDecorationBought(listdecoration[i].name);

            if (listdecoration[i].coins == 0 && listdecoration[i].gems == 0)
            {
                itemInstance.GetComponent<DecorationItemInfo>().itemEnabled = true;
            }

            if (itemInstance.GetComponent<DecorationItemInfo>().itemEnabled)
            {
                itemInstance.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                itemInstance.transform.GetChild(0).gameObject.SetActive(true);

                // In the lock overlay, coins take precedence. If the coin price is above zero,
                // child 1 is hidden and child 2 shows the coin price. Otherwise child 0 is hidden
                // and child 2 shows the gem price, so an item priced in both shows only coins.
                if (listdecoration[i].coins > 0)
                {
                    itemInstance.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    itemInstance.transform.GetChild(0).gameObject.transform.GetChild(2).GetComponent<Text>().text = listdecoration[i].coins.ToString();
                }
                else
                {
                    itemInstance.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    itemInstance.transform.GetChild(0).gameObject.transform.GetChild(2).GetComponent<Text>().text = listdecoration[i].gems.ToString();
                }
            }

            listItems.Add(itemInstance);
        }
    }

    private void destroyDecorationAndClear()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            Destroy(listItems[i]);
        }

        listItems.Clear();
    }

    private void showNameDecoration(int index)
    {
        // During the tutorial only certain presses go through. Step 0 allows any item, step 2 only
        // index 0, and step 6 only index 7. Any other step ignores the press.
        if (parent.GetComponent<DecorationUI>().decorationTutorialStep == 0 || (parent.GetComponent<DecorationUI>().decorationTutorialStep == 2 && index == 0) || (parent.GetComponent<DecorationUI>().decorationTutorialStep == 6 && index == 7))
        {
            if (listItems[index].GetComponent<DecorationItemInfo>().itemEnabled == true)
            {
                parent.activeBounding(true);
                currentPointerElement = index;

                nameDecoration.SetActive(true);
                nameDecoration.GetComponent<UIColorTween>().PlayTween();
                actualName = listItems[index].GetComponent<DecorationItemInfo>().nameDecoration;
                nameDecoration.GetComponentInChildren<Text>().text = listItems[index].GetComponent<DecorationItemInfo>().labelDecoration;
                // Cancelling first restarts the two-second hide timer, so repeated taps keep the
                // label visible until two seconds after the last one.
                CancelInvoke("hideNameDecoration");
                Invoke("hideNameDecoration", 2.0f);

                listItems[index].GetComponent<DecorationItemInfo>().gameObject.GetComponent<UIScaleTween>().PlayTween();
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_TAPITEM, false);
            }
            else {
                // For a locked item, the press position is saved and checked 0.1 seconds later.
                // Sideways movement under 10 pixels counts as a tap and opens the buy popup. For
                // example, 4 pixels opens it, while 25 pixels is treated as a scroll and does
                // nothing.
                mousePosition = Input.mousePosition;
                StartCoroutine(CheckMousePosition(index));
            }
        }
    }

    /// <summary>
    /// Only the horizontal distance is compared, and `mousePosition` is shared, so a newer press
    /// replaces the position an earlier check will read.
    /// </summary>
    private IEnumerator CheckMousePosition(int index) 
    {
        yield return new WaitForSeconds(0.1f);
        if (Mathf.Abs(mousePosition.x - Input.mousePosition.x) < 10)
        {
            parent.OpenPopupConfirmationToBuy(listItems[index].GetComponent<DecorationItemInfo>().labelDecoration, listItems[index].GetComponent<DecorationItemInfo>().nameDecoration, listItems[index].GetComponent<Image>().overrideSprite, listItems[index].GetComponent<DecorationItemInfo>().coins, listItems[index].GetComponent<DecorationItemInfo>().gems, listItems[index]);
        }
    }

    private void hideNameDecoration()
    {
        nameDecoration.GetComponent<UIColorTween>().ReverseTween();
    }

    /// <summary>
    /// Returns the name of the last enabled item whose label was shown, or null if none has been
    /// shown yet.
    /// </summary>
    public string getNameDecoration() {
        return actualName;
    }

    /// <summary>
    /// The scale tween is reversed only for enabled items, matching `showNameDecoration`, which
    /// plays it only for them. This runs on every release, even one the tutorial gate blocked on
    /// press.
    /// </summary>
    private void unMarkElement(int index) {
        if (listItems[index].GetComponent<DecorationItemInfo>().itemEnabled == true)
        {
            listItems[index].GetComponent<DecorationItemInfo>().gameObject.GetComponent<UIScaleTween>().ReverseTween();
        }
        // The bounding is cleared after a short delay through `Invoke` rather than immediately.
        Invoke("deactiveBounding", 0.01f);
    }

    private void deactiveBounding()
    {
        currentPointerElement = -1;
        parent.activeBounding(false);
    }
}
