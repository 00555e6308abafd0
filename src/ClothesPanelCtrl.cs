/*
 * Drives a dress-up screen where a character can be shown in shirts, caps, pants and disguises.
 * Start loads the four item lists from data and points each category's cursor at the equipped
 * item. A category button sets CurrentType; the arrows then move that category's cursor, and each
 * move calls UpdateUI to rebuild the label and action box and UpdateModel to re-dress the
 * character. UseThisCloth wears an owned item, buys one through ConfirmBuyClothes when the balance
 * covers it, opens a shortfall popup that can lead to the gems market, or sends an unpriced
 * disguise to the stars scene. Worn and owned items live on the shared save singleton, which is
 * saved before Close or GotoGemsMarket leave the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ClothesPanelCtrl : MonoBehaviour
{
    /// <summary>
    /// Translation keys read through Translation.getString. The first labels the action box when
    /// the previewed item can be worn. The second is used when the item is not owned and has
    /// neither a coin nor a gem price.
    /// </summary>
    string[] actionText = {
        "1c6a07fec1f1873b",
        "85a34141136c16db"
    };

    [Header("Data")]
    public ClothesData data;
    public Text Coins;
    public Text Gems;

    [Header("Tweens")]
    public UIPositionTween ownPosition;
    public UIScaleTween clothesBoxTween;

    [Header("Navigation")]
    public GameObject clothesBox;
    public GameObject actionBox;
    public GameObject newBox;
    public Text clothesLabel;
    public Text actionLabel;
    public GameObject actionCoin;
    public GameObject actionGem;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public Toggle disguisesToggle;

    [Header("Poocoyo Model")]
    public GameObject pocoyo;
    public GameObject pocoyo_caps;
    public SkinnedMeshRenderer pocoyo_body;
    public SkinnedMeshRenderer pocoyo_legs_L;
    public SkinnedMeshRenderer pocoyo_ass;
    public SkinnedMeshRenderer pocoyo_legs_R;

    [Header("Notification Badge")]
    public GameObject ShirtsNotification;
    public GameObject CapsNotification;
    public GameObject PantsNotification;
    public GameObject DisguisesNotification;

    [Header("Popup comprar")]
    public GameObject popup;

    [Header("POPUP Not Coins")]
    public GameObject popupNotCoins;
    public GameObject popupNotGems;
    public GameObject fade;
    /// <summary>
    /// The open shortfall popup, used for both coins and gems; while it is non-null, UseThisCloth
    /// opens no second one. Unity compares a destroyed object equal to null, so a new popup can
    /// open once this one is destroyed.
    /// </summary>
    GameObject currentPopupNotCoins = null;

    //State variables
    int[] index;
    /// <summary>
    /// Open category: 0 shirts, 1 caps, 2 pants, 3 disguises, matching the slots of Cloths and of
    /// index, which holds the previewed position per category. -1 means no category is open, and
    /// UpdateUI then hides the item box.
    /// </summary>
    int CurrentType = -1;
    /// <summary>
    /// Item lists per category, filled once in Start. Position 0 of each list is treated as the
    /// free default, and CurrentCanUse always allows it.
    /// </summary>
    List<ClothesData.ClothesItem>[] Cloths;
    /// <summary>
    /// Set when a shortfall popup opens: false for missing coins, true for missing gems. It is
    /// passed to GotoGemsMarket if the player accepts the popup.
    /// </summary>
    bool missGems;


    // Use this for initialization
    void Start()
    {
        SAdsManager.GetInstance().LoadVideoReward();
        SPermanetVariables.isVideoRewardLauncherd = true;
        
        ownPosition.PlayTween(false);
        popup.SetActive(false);

        // The lists must be built before the defaults below, which read the first item of each
        // list.
        Cloths = new List<ClothesData.ClothesItem>[4];
        Cloths[0] = data.GetAllClothesItemOfType(ClothesData.ClothesType.CT_SHIRT);
        Cloths[1] = data.GetAllClothesItemOfType(ClothesData.ClothesType.CT_CAPS);
        Cloths[2] = data.GetAllClothesItemOfType(ClothesData.ClothesType.CT_PANTS);
        Cloths[3] = data.GetAllClothesItemOfType(ClothesData.ClothesType.CT_DISGUISE);

        // A negative saved UID means nothing has been chosen yet, so the first item of that list
        // becomes the worn one. This needs every list to hold at least one item.
        if (SGamePackageSave.GetInstance().Shirt < 0)
            SGamePackageSave.GetInstance().Shirt = Cloths[0][0].UID;
        if (SGamePackageSave.GetInstance().Cap < 0)
            SGamePackageSave.GetInstance().Cap = Cloths[1][0].UID;
        if (SGamePackageSave.GetInstance().Pant < 0)
            SGamePackageSave.GetInstance().Pant = Cloths[2][0].UID;
        if (SGamePackageSave.GetInstance().m_disguise < 0)
            SGamePackageSave.GetInstance().m_disguise = Cloths[3][0].UID;

        index = new int[4];

        // Each cursor starts on the equipped item, so the preview opens showing what is worn.
        ResetIndex();
        UpdateUI();

        UpdateMoney();

        // The outfit is applied directly rather than through UpdateModel. CurrentType is still -1
        // here, so UpdateModel would take its non-disguise branch and show the first disguise
        // instead of the saved one.
        pocoyo.GetComponent<ClothesPocoyo>().changeCharacter(Cloths[3][index[3]].resource_index);
        // Shirt and pants resource_index values select textures from data.Bodies and data.Legs.
        // The same leg texture goes on both legs and on the seat mesh.
        pocoyo_body.material.SetTexture("_TextureSample0", data.Bodies[Cloths[0][index[0]].resource_index]);
        changeCharacterCap(Cloths[1][index[1]].resource_index);
        pocoyo_legs_L.material.SetTexture("_TextureSample0", data.Legs[Cloths[2][index[2]].resource_index]);
        pocoyo_ass.material.SetTexture("_TextureSample0", data.Legs[Cloths[2][index[2]].resource_index]);
        pocoyo_legs_R.material.SetTexture("_TextureSample0", data.Legs[Cloths[2][index[2]].resource_index]);

        // Another scene can ask for this screen to open on a given disguise. In that case the
        // disguises tab is opened and its cursor moved to that UID. The request is then reset to
        // -1, so a later visit starts normally.
        if (SPermanetVariables.LoadWithDisguiseUID != -1)
        {
            this.disguisesToggle.isOn = true;
            this.CurrentType = 3;
            index[3] = this.Cloths[3].FindIndex(x => { return x.UID == SPermanetVariables.LoadWithDisguiseUID; });

            UpdateUI();
            UpdateModel();

            SPermanetVariables.LoadWithDisguiseUID = -1;
        }
        
        // All badges start hidden, and they stay hidden in tutorial mode.
        ShirtsNotification.SetActive(false);
        CapsNotification.SetActive(false);
        PantsNotification.SetActive(false);
        DisguisesNotification.SetActive(false);

        if (!SPermanetVariables.InTutorialMode)
        {
            SGamePackageSave.GetInstance().needShowNewClothnotification = false;
            ShirtsNotification.SetActive(SGamePackageSave.GetInstance().m_inventory.HasNewShirts());
            CapsNotification.SetActive(SGamePackageSave.GetInstance().m_inventory.HasNewCaps());
            PantsNotification.SetActive(SGamePackageSave.GetInstance().m_inventory.HasNewPants());
            DisguisesNotification.SetActive(SGamePackageSave.GetInstance().m_inventory.HasNewDisguies());
        }

        // Starts a timed analytics event that OnDestroy ends.
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_VESTIDOR);
    }

    /// <summary>
    /// Copies the saved coin and gem balances into the two counters; it is called again after each
    /// purchase.
    /// </summary>
    public void UpdateMoney()
    {
        SGamePackageSave sGamePackageSave = SGamePackageSave.GetInstance();
        Coins.text = sGamePackageSave.m_Coins.ToString();
        Gems.text = sGamePackageSave.m_Gems.ToString();
    }

    /// <summary>
    /// Opens category i, or closes it if it is already open; closing leaves the model as it was
    /// last previewed. Opening first resets every cursor to the equipped item, which discards any
    /// unconfirmed preview. Example: previewing shirt 3 while shirt 1 is worn and then pressing
    /// caps moves the shirt cursor back to 1, and the model shows shirt 1 again.
    /// </summary>
    public void PressButton(int i)
    {
        //Press on same type of clicked
        if (CurrentType == i)
        {
            CurrentType = -1;
            UpdateUI();
            return;
        }

        ResetIndex();
        CurrentType = i;
        UpdateUI();
        UpdateModel();

        if (SPermanetVariables.InTutorialMode)
        {
            SPermanetVariables.tutorialChangeAction();
        }
    }

    /// <summary>
    /// Progress is saved before the fade starts. The scene change happens in closeFade once the
    /// tween finishes. The listener is removed before it is added, so repeated presses load once.
    /// </summary>
    public void Close()
    {
        //Save current Pocoyo dress up
        SSaveLoad.save();
        fade.SetActive(true);
        fade.GetComponent<UIColorTween>().PlayTween();
        fade.GetComponent<UIColorTween>().OnCompleted.RemoveListener(closeFade);
        fade.GetComponent<UIColorTween>().OnCompleted.AddListener(closeFade);
        SSoundManager.GetInstance().playSoundFX(TypeSound.TP_CLOSE_POPUP);

    }
    /// <summary>
    /// Returns to the scene the player came from. From constellations it loads the stars scene and
    /// first sets fromScene back to main; from anywhere else it loads the main scene.
    /// </summary>
    private void closeFade()
    {
        if(SPermanetVariables.fromScene==SPermanetVariables.SceneType.ST_CONSTELLATIONS)
        {
            SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_MAIN;
            SceneManager.LoadScene("Assets/Scenes/UIStars.unity");
        }
        else SceneManager.LoadScene("Assets/Scenes/Main.unity");
    }

    /// <summary>
    /// Moves the open category's cursor back one, clamped at 0. A category must be open, since
    /// index[-1] would throw; UpdateUI shows the arrows only when one is.
    /// </summary>
    public void PressLeftArrow()
    {
        index[CurrentType]--;
        if (index[CurrentType] < 0) index[CurrentType] = 0;

        UpdateUI();
        UpdateModel();
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_NEXT_CLOTHES);
    }
    /// <summary>
    /// Moves the cursor forward one, clamped to the last item of the open list.
    /// </summary>
    public void PressRightArrow()
    {
        index[CurrentType]++;
        if (index[CurrentType] >= Cloths[CurrentType].Count)
            index[CurrentType] = Cloths[CurrentType].Count - 1;

        UpdateUI();
        UpdateModel();
        if(SPermanetVariables.InTutorialMode) SPermanetVariables.tutorialChangeAction();
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_NEXT_CLOTHES);
    }

    /// <summary>
    /// Handles the previewed item in a fixed order. Owned or default items are worn at once.
    /// Otherwise the coin price is checked before the gem price, so an item with both is paid in
    /// coins. An unpriced disguise opens the stars scene, while an unpriced, unowned shirt, cap or
    /// pants does nothing. Example: a price of 50 coins against a balance of 30 opens the coin
    /// popup with missGems false.
    /// </summary>
    public void UseThisCloth()
    {
        ClothesData.ClothesItem clothItem = Cloths[CurrentType][index[CurrentType]];
        bool canUse = CurrentCanUse();
        int coins = clothItem.coins;
        int gems = clothItem.gems;
        if (canUse)
        {
            // UpdateUI is not rerun on this path, so the action box is hidden here instead.
            UseCurrent();
            actionBox.SetActive(false);
            if(SPermanetVariables.InTutorialMode) SPermanetVariables.tutorialChangeAction();
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_PONERSE_CLOTHES);
            return;
        }

        if (coins != 0)
        {
            if (SGamePackageSave.GetInstance().m_Coins >= coins)
            {
                ConfirmBuyClothes();
            }
            else
            {
                Debug.Log("Hasn't enought coins");
                // One popup at a time. Both of its callbacks unsubscribe and destroy it.
                if (currentPopupNotCoins == null)
                {
                    currentPopupNotCoins = Instantiate(popupNotCoins, transform);
                    currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy += acceptMarketGems;
                    currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy += closePopupNotCoins;
                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);
                    missGems = false;
                }
            }
        }
        else if (gems != 0)
        {
            if (SGamePackageSave.GetInstance().m_Gems >= gems)
            {
                ConfirmBuyClothes();
            }
            else
            {
                Debug.Log("Hasn't enought gems");
                if (currentPopupNotCoins == null)
                {
                    currentPopupNotCoins = Instantiate(popupNotGems, transform);
                    currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy += acceptMarketGems;
                    currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy += closePopupNotCoins;
                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);
                    missGems = true;
                }
            }
        }
        else if(CurrentType == 3)
        {
            // fromScene lets the stars scene return here. The disguise's level tells that scene
            // which constellation to open.
            SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_CLOTHES;
            SPermanetVariables.LoadWithConstelation = Cloths[3][index[CurrentType]].level;
            SceneManager.LoadScene("Assets/Scenes/UIStars.unity");
        }
    }

    /// <summary>
    /// Deducts the price, adds the item to the inventory and wears it, in that order. It does not
    /// check the balance; UseThisCloth checks it before calling.
    /// </summary>
    public void ConfirmBuyClothes()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_CLOTHES);
        ClothesData.ClothesItem clothItem = Cloths[CurrentType][index[CurrentType]];
        int coins = clothItem.coins;
        int gems = clothItem.gems;

        if (coins != 0)
        {
            SGamePackageSave.GetInstance().m_Coins -= coins;
            UpdateMoney();
            BuyCurrent();
            UseCurrent();
        }
        else if (gems != 0)
        {
            SGamePackageSave.GetInstance().m_Gems -= gems;
            UpdateMoney();
            BuyCurrent();
            UseCurrent();
        }

        // This runs after UseCurrent, so the saved item equals the cursor and UpdateUI keeps the
        // action box hidden.
        UpdateUI();
        this.launchFirebaseEvent();
    }

    /// <summary>
    /// Reports the purchase as either a clothing event or a disguise event. The item is named by
    /// its English translation, so the reported name does not depend on the device language.
    /// </summary>
    private void launchFirebaseEvent()
    {
        ClothesData.ClothesItem clothItem = Cloths[CurrentType][index[CurrentType]];
        if (clothItem.type == ClothesData.ClothesType.CT_PANTS || 
            clothItem.type == ClothesData.ClothesType.CT_CAPS ||
            clothItem.type == ClothesData.ClothesType.CT_SHIRT) 
        {
            SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_COMPRA_ROPA, Translation.GetInstance().getStringByLanguage(clothItem.name, SystemLanguage.English));
        }
        else if (clothItem.type == ClothesData.ClothesType.CT_DISGUISE)
        {
            SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_COMPRA_DISFRAZ, Translation.GetInstance().getStringByLanguage(clothItem.name, SystemLanguage.English));
        }
    }

    /// <summary>
    /// Saves the previewed item as worn for its category. Wearing a shirt, cap or pants also sets
    /// the saved disguise back to the first one, matching UpdateModel, which shows the first
    /// disguise whenever separate pieces are shown.
    /// </summary>
    void UseCurrent()
    {
        if (CurrentType == 0)
        {
            SGamePackageSave.GetInstance().m_disguise = Cloths[3][0].UID;
            index[3] = Cloths[0][0].UID;
            SGamePackageSave.GetInstance().Shirt = Cloths[0][index[0]].UID;
        }

        if (CurrentType == 1)
        {
            SGamePackageSave.GetInstance().m_disguise = Cloths[3][0].UID;
            index[3] = Cloths[0][0].UID;
            SGamePackageSave.GetInstance().Cap = Cloths[1][index[1]].UID;
        }

        if (CurrentType == 2)
        {
            SGamePackageSave.GetInstance().m_disguise = Cloths[3][0].UID;
            index[3] = Cloths[0][0].UID;
            SGamePackageSave.GetInstance().Pant = Cloths[2][index[2]].UID;
        }

        if (CurrentType == 3)
        {
            SGamePackageSave.GetInstance().m_disguise = Cloths[3][index[3]].UID;
        }
    }

    /// <summary>
    /// Adds the previewed item's UID to the inventory list of the open category; CurrentCanUse
    /// finds it there afterwards.
    /// </summary>
    void BuyCurrent()
    {
        if (CurrentType == 0)
        {
            SGamePackageSave.GetInstance().m_inventory.addShirts(Cloths[0][index[0]].UID);
        }

        if (CurrentType == 1)
        {
            SGamePackageSave.GetInstance().m_inventory.addCaps(Cloths[1][index[1]].UID);
        }

        if (CurrentType == 2)
        {
            SGamePackageSave.GetInstance().m_inventory.addPants(Cloths[2][index[2]].UID);
        }

        if (CurrentType == 3)
        {
            SGamePackageSave.GetInstance().m_inventory.addDisguise(Cloths[3][index[3]].UID);
        }
    }

    /// <summary>
    /// In the disguise tab only the disguise changes. In the other tabs the first disguise is
    /// applied and all three pieces are redrawn from their cursors, so the browsed piece is shown
    /// together with the other cursors' pieces.
    /// </summary>
    void UpdateModel()
    {

        if(CurrentType == 3 )
        {
            pocoyo.GetComponent<ClothesPocoyo>().changeCharacter(Cloths[3][index[3]].resource_index);
        }
        else
        {
            pocoyo.GetComponent<ClothesPocoyo>().changeCharacter(Cloths[3][0].resource_index);
            pocoyo_body.material.SetTexture("_TextureSample0", data.Bodies[Cloths[0][index[0]].resource_index]);
            changeCharacterCap(Cloths[1][index[1]].resource_index);
            pocoyo_legs_L.material.SetTexture("_TextureSample0", data.Legs[Cloths[2][index[2]].resource_index]);
            pocoyo_ass.material.SetTexture("_TextureSample0", data.Legs[Cloths[2][index[2]].resource_index]);
            pocoyo_legs_R.material.SetTexture("_TextureSample0", data.Legs[Cloths[2][index[2]].resource_index]);
        }
        
    }

    /// <summary>
    /// Rebuilds the panel from scratch: everything is hidden first, then, if a category is open,
    /// the new badge, arrows, action box and name are shown again as needed. The action box appears
    /// only when the cursor is not on the equipped item. Example: an unowned item priced at 40
    /// coins shows "40" with the coin icon.
    /// </summary>
    void UpdateUI()
    {
        clothesBoxTween.ReverseTween();
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        clothesBox.SetActive(false);
        actionBox.SetActive(false);
        actionCoin.SetActive(false);
        actionGem.SetActive(false);
        newBox.SetActive(false);
        //Exit if there isn't one theme selected
        if (CurrentType == -1) return;

        // CurrentIsNew also marks the item as viewed, so the new badge shows only on the first
        // refresh that reaches that item.
        bool isNew = CurrentIsNew();
        newBox.SetActive(isNew);

        if (index[CurrentType] > 0)
        {
            leftArrow.SetActive(true);
        }
        if (index[CurrentType] < Cloths[CurrentType].Count - 1)
        {
            rightArrow.SetActive(true);
        }

        // Items after position 0 show either the wear label, their price with an icon, or the
        // no-price label.
        if (index[CurrentType] > 0 && index[CurrentType] != CurrentSavedValue())
        {
            bool canUse = CurrentCanUse();
            ClothesData.ClothesItem clothItem = Cloths[CurrentType][index[CurrentType]];
            int coins = clothItem.coins;
            int gems = clothItem.gems;

            actionBox.SetActive(true);
            if (canUse)
            {
                actionLabel.text = Translation.GetInstance().getString(actionText[0]);
            }
            else
            {
                if (coins > 0)
                {
                    actionLabel.text = coins.ToString();
                    actionCoin.SetActive(true);
                }
                else if (gems > 0)
                {
                    actionLabel.text = gems.ToString();
                    actionGem.SetActive(true);
                }
                else
                {
                    actionLabel.text = Translation.GetInstance().getString(actionText[1]);
                }
            }
        }

        // Position 0 is always usable, so it only needs the wear label.
        if (index[CurrentType] == 0 && index[CurrentType] != CurrentSavedValue())
        {
            actionBox.SetActive(true);
            actionLabel.text = Translation.GetInstance().getString(actionText[0]);
        }

        clothesLabel.text = CurrentName();
        clothesBox.SetActive(true);
        clothesBoxTween.PlayTween();
    }

    /// <summary>
    /// Position 0 is always usable. Any other item must have its UID in the matching inventory
    /// list. Every CurrentType other than 0 to 2 falls through to the disguise check.
    /// </summary>
    bool CurrentCanUse()
    {
        if (CurrentType == 0)
        {
            return (index[0] == 0 || SGamePackageSave.GetInstance().m_inventory.shirts.Exists(x => { return x.IdCloth == Cloths[0][index[0]].UID; }));
        }

        if (CurrentType == 1)
        {
            return (index[1] == 0 || SGamePackageSave.GetInstance().m_inventory.caps.Exists(x => { return x.IdCloth == Cloths[1][index[1]].UID; }));
        }

        if (CurrentType == 2)
        {
            return (index[2] == 0 || SGamePackageSave.GetInstance().m_inventory.pants.Exists(x => { return x.IdCloth == Cloths[2][index[2]].UID; }));
        }

        return (index[3] == 0 || SGamePackageSave.GetInstance().m_inventory.disguises.Exists(x => { return x.IdCloth == Cloths[3][index[3]].UID; }));
    }

    /// <summary>
    /// This has a side effect. The first call for an item adds its UID to viewedClothes and returns
    /// true, and later calls return false. Outside tutorial mode it then recomputes the open
    /// category's badge from the inventory.
    /// </summary>
    bool CurrentIsNew()
    {
        bool value = false;
        if (!SGamePackageSave.GetInstance().m_inventory.viewedClothes.Contains(Cloths[CurrentType][index[CurrentType]].UID))
        {
            SGamePackageSave.GetInstance().m_inventory.viewedClothes.Add(Cloths[CurrentType][index[CurrentType]].UID);
            value = true;
        }

        if (SPermanetVariables.InTutorialMode) return value;

        switch (CurrentType)
        {
            case (0):
                ShirtsNotification.SetActive(SGamePackageSave.GetInstance().m_inventory.HasNewShirts());
                break;
            case (1):
                CapsNotification.SetActive(SGamePackageSave.GetInstance().m_inventory.HasNewCaps());
                break;
            case (2):
                PantsNotification.SetActive(SGamePackageSave.GetInstance().m_inventory.HasNewPants());
                break;
            case (3):
                DisguisesNotification.SetActive(SGamePackageSave.GetInstance().m_inventory.HasNewDisguies());
                break;
        }

        return value;
    }

    /// <summary>
    /// Returns the position of the equipped item in the open list, or -1 when its UID is not in
    /// that list. UpdateUI compares it with the cursor.
    /// </summary>
    int CurrentSavedValue()
    {
        if (CurrentType == 0)
        {
            return Cloths[0].FindIndex(x => { return x.UID == SGamePackageSave.GetInstance().Shirt; });
        }

        if (CurrentType == 1)
        {
            return Cloths[1].FindIndex(x => { return x.UID == SGamePackageSave.GetInstance().Cap; });
        }

        if (CurrentType == 2)
        {
            return Cloths[2].FindIndex(x => { return x.UID == SGamePackageSave.GetInstance().Pant; });
        }

        return Cloths[3].FindIndex(x => { return x.UID == SGamePackageSave.GetInstance().m_disguise; });
    }

    string CurrentName()
    {
        return Translation.GetInstance().getString(Cloths[CurrentType][index[CurrentType]].name);
    }

    /// <summary>
    /// Finds positions by UID, so each cursor lands on the equipped item whatever order the data
    /// lists the items in.
    /// </summary>
    private void ResetIndex()
    {
        index[0] = Cloths[0].FindIndex(x => { return x.UID == SGamePackageSave.GetInstance().Shirt; });

        index[1] = Cloths[1].FindIndex(x => { return x.UID == SGamePackageSave.GetInstance().Cap; });

        index[2] = Cloths[2].FindIndex(x => { return x.UID == SGamePackageSave.GetInstance().Pant; });

        index[3] = Cloths[3].FindIndex(x => { return x.UID == SGamePackageSave.GetInstance().m_disguise; });
    }
        
    /// <summary>
    /// Saves first, because loading the scene leaves this screen. fromScene lets the market return
    /// here, and GotoGems tells it which currency is needed.
    /// </summary>
    public void GotoGemsMarket(bool isGems)
    {
        SSaveLoad.save();
        SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_CLOTHES;
        SPermanetVariables.GotoGems = isGems;
        SceneManager.LoadScene("Assets/Scenes/UIGems.unity");
    }

    /// <summary>
    /// Caps are child objects of pocoyo_caps. Index 0 hides them all, and index n shows child n-1;
    /// for example, index 3 shows the fourth child.
    /// </summary>
    void changeCharacterCap(int characterIndex)
    {
        for (int i = 0; i < pocoyo_caps.transform.childCount; i++)
        {
            pocoyo_caps.transform.GetChild(i).gameObject.SetActive(false);
        }
        if(characterIndex>0)pocoyo_caps.transform.GetChild(characterIndex - 1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Unsubscribes both callbacks before destroying the popup, then opens the market for the
    /// missing currency.
    /// </summary>
    private void acceptMarketGems()
    {
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy -= acceptMarketGems;
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupNotCoins;
        Destroy(currentPopupNotCoins);
        GotoGemsMarket(missGems);
    }
    private void closePopupNotCoins()
    {

        currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy -= acceptMarketGems;
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupNotCoins;
        Destroy(currentPopupNotCoins);
    }

    /// <summary>
    /// Ends the timed event begun in Start.
    /// </summary>
    private void OnDestroy()
    {
        SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_VESTIDOR);
    }

    private void Update()
    {
        // On Android, Unity reports the back key as Escape, so it closes the screen the same way.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
            Close();
        }
    }
}
