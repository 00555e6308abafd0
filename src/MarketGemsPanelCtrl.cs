/*
 * Builds the gems and coins shop list from data.gems. Each on-screen element is paired with a
 * MarketItem that records its store product id, its amount and its type. Start fills the parallel
 * listElements and Market_Items lists, and setPurchase then relabels each buy button with the
 * store's localized price. showPopup routes a chosen type to a confirmation, parental-control or
 * restore flow; store purchases go through Purchaser and come back through
 * purchasedProductFromIAP, which credits the save and writes it. The gift box is paid in gems with
 * no store step, and its rewards are credited and saved before an animation shows them.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MarketGemsPanelCtrl : MonoBehaviour
{
    public GameObject ListContainer;
    /// <summary>
    /// Prefabs are looked up by MarketElement type through FindIndex, so every type in data.gems
    /// needs an entry here: a missing one gives index -1 and the list indexer throws. Weekend pack
    /// offers use position 10 directly.
    /// </summary>
    public List<elementObject> ListElementPrefab;
    /// <summary>
    /// Popup prefabs keyed by type; showPopup and checkControlParental each take the first entry
    /// whose type matches.
    /// </summary>
    public popupsOrder[] popUps;
    public GameObject giftBoxMarket;
    public ParametersDataGame data;

    /// <summary>
    /// The four packs that rotate as the weekend offer; m_CurrentItemOffer indexes this array, so
    /// it must stay within 0..3.
    /// </summary>
    private MarketElement[] elementToOffer;
    private Purchaser purchaser;
    /// <summary>
    /// Parallel to listElements: each element that loads appends one entry to both lists, so index
    /// i matches in each, which setupProductFromIAP relies on.
    /// </summary>
    private List<MarketItem> Market_Items;
    private List<GameObject> listElements;
    /// <summary>
    /// The popup currently open, shared by the confirmation and parental flows; its handlers are
    /// removed before it is destroyed.
    /// </summary>
    private GameObject currentPopup;
    /// <summary>
    /// Non-null while the gift-box animation is on screen, which makes buyGift return early.
    /// </summary>
    private GameObject giftBoxCurrent;
    /// <summary>
    /// Set by showPopup and read after the popup answers, by acceptBuy and buyElement.
    /// </summary>
    private MarketElement currentElementToBuy;

    // Use this for initialization
    void Start()
    {
        Market_Items = new List<MarketItem>();
        listElements = new List<GameObject>();

        if (purchaser == null)
        {
            purchaser = Purchaser.GetInstance();
        }

        // Must be filled before loadAllElements, which indexes it with the saved offer number.
        elementToOffer = new MarketElement[4];
        elementToOffer[0] = MarketElement.ME_COINS;
        elementToOffer[1] = MarketElement.ME_GEMS1;
        elementToOffer[2] = MarketElement.ME_GEMS2;
        elementToOffer[3] = MarketElement.ME_GEMS3;

        loadAllElements();

        // Runs after the list exists because it relabels elements that are already created.
        setPurchase();

        // A one-shot request to open the list scrolled down to the gems instead of at the top (y =
        // 1 is the top of a ScrollRect); clearing the flag makes later visits start at the top.
        if (SPermanetVariables.GotoGems)
        {
            ListContainer.GetComponentInParent<ScrollRect>().normalizedPosition = new Vector2(0.0f, 0.51f);
            SPermanetVariables.GotoGems = false;
        }
        else
        {
            ListContainer.GetComponentInParent<ScrollRect>().normalizedPosition = new Vector2(0.0f, 1.0f);
        }

    }

    /// <summary>
    /// Decides for each data entry whether it is shown as an offer or as a normal element; Friday,
    /// Saturday and Sunday count as the weekend.
    /// </summary>
    private void loadAllElements()
    {
        bool isWeek = false;
        System.DayOfWeek date = System.DateTime.Now.DayOfWeek;

        if (date == System.DayOfWeek.Friday || date == System.DayOfWeek.Saturday || date == System.DayOfWeek.Sunday)
        {
            isWeek = true;
        }

        // Advances the rotating offer when at least four days have passed since the timestamp was
        // written. The offer branch below rewrites the timestamp every time it loads, so this
        // measures time since the last weekend visit. A visit on Sunday and then on the next
        // Friday is five days apart, so the offer moves on; Friday then Sunday is two days, so it
        // stays.
        if (SGamePackageSave.GetInstance().m_TimeOfferBought != string.Empty && isWeek)
        {
            System.DateTime parseTimeBought = System.DateTime.Parse(SGamePackageSave.GetInstance().m_TimeOfferBought);
            System.TimeSpan timeBought = System.DateTime.Now.Subtract(parseTimeBought);

            if (timeBought.TotalDays >= 4)
            {
                SGamePackageSave.GetInstance().m_TimeOfferBought = System.DateTime.Now.ToString();
                // Wraps around the four entries of elementToOffer: 3 goes back to 0, and any other
                // value adds one.
                if (SGamePackageSave.GetInstance().m_CurrentItemOffer == 3)
                {
                    SGamePackageSave.GetInstance().m_CurrentItemOffer = 0;
                }
                else
                {
                    SGamePackageSave.GetInstance().m_CurrentItemOffer++;
                }
            }
        }

        for (int i = 0; i < data.gems.Count; i++)
        {
            ParametersDataGame.MarketGemsItem element = data.gems[i];
            if (isWeek)
            {
                // On weekends the welcome gift shows as an offer until it is bought, the current
                // rotating pack shows as an offer, and every other entry loads normally. On
                // weekdays all entries go through loadNormalElements and its hiding rules.
                if (element.type == MarketElement.ME_GIFTWELCOME)
                {
                    if (!SGamePackageSave.GetInstance().m_IsWelcomeItemBought)
                    {
                        loadOfferElements(i);
                    }
                }
                else if (element.type == elementToOffer[SGamePackageSave.GetInstance().m_CurrentItemOffer])
                {
                    // This stamp starts the four-day count above; on a first weekend visit with no
                    // stamp, it is where the value is first set.
                    SGamePackageSave.GetInstance().m_TimeOfferBought = System.DateTime.Now.ToString();
                    loadOfferElements(i);
                }
                else
                {
                    loadNormalElements(i);
                }
            }
            else
            {
                loadNormalElements(i);
            }
        }
    }

    /// <summary>
    /// Builds one offer element and its MarketItem. The welcome gift uses its own prefab, while the
    /// rotating packs share the prefab at position 10 of ListElementPrefab.
    /// </summary>
    private void loadOfferElements(int index)
    {
        ParametersDataGame.MarketGemsItem element = data.gems[index];
        int elementIndex = ListElementPrefab.FindIndex(x => x.type == element.type);

        GameObject currentElementObject = null;

        if (element.type == MarketElement.ME_GIFTWELCOME)
        {
            currentElementObject = Instantiate(ListElementPrefab[elementIndex].element, ListContainer.transform);
        }
        else
        {
            currentElementObject = Instantiate(ListElementPrefab[10].element, ListContainer.transform);
        }

        MarketGemsElementCtrl gems = currentElementObject.GetComponent<MarketGemsElementCtrl>();
        gems.Name.text = Translation.GetInstance().getString(element.title);
        gems.Description.text = Translation.GetInstance().getString(element.description);

        // Offers show and credit the discounted Preciodescuento instead of priceGems; when that is
        // empty, the welcome gift keeps its prefab's own price text.
        if (element.Preciodescuento != string.Empty)
        {
            gems.Price.text = "x" + element.Preciodescuento;
        }
        else if (element.type != MarketElement.ME_GIFTWELCOME)
        {
            gems.Price.text = string.Empty;
        }

        gems.setDiscount(element.descuento);

        gems.Item = element.type;
        if (element.iconGemCoin != null)
        {
            gems.iconGemCoin.overrideSprite = element.iconGemCoin;
        }
        else
        {
            gems.iconGemCoin.gameObject.SetActive(false);
        }

        // The label starts as priceReal, and setPurchase overwrites it with the store's localized
        // price once the store is ready. The restore element keeps its own button text.
        if (element.type != MarketElement.ME_RESTORE)
        {
            gems.Buy.GetComponentInChildren<Text>().text = element.priceReal;
        }
        listElements.Add(currentElementObject);

        MarketItem item;
        item = new MarketItem();
        item.id = element.id;

        // Price is the amount credited on purchase, parsed from the same string shown on the
        // label, so that string must hold an integer or int.Parse throws. For example,
        // Preciodescuento "1200" shows "x1200" and credits 1200. For the gift box, Price is its
        // gem cost.
        if (element.Preciodescuento != string.Empty)
        {
            item.Price = int.Parse(element.Preciodescuento);
        }
        else if (element.type == MarketElement.ME_GIFTBOX)
        {
            item.Price = int.Parse(element.priceReal);
        }
        else
        {
            item.Price = 0;
        }

        item.Event = element.type;
        Market_Items.Add(item);
    }

    /// <summary>
    /// Builds one regular element and its MarketItem unless the entry should be hidden; hidden
    /// entries add nothing to either list.
    /// </summary>
    private void loadNormalElements(int index)
    {
        ParametersDataGame.MarketGemsItem element = data.gems[index];

        // The welcome gift is hidden once it is bought, or when more than two days have passed
        // since m_TimeWelcomeItemBought: 2.5 days hides it, 1.5 days shows it. The no-ads element
        // is hidden once m_IsGameBought is set.
        if (element.type == MarketElement.ME_GIFTWELCOME && SGamePackageSave.GetInstance().m_TimeWelcomeItemBought != string.Empty)
        {
            System.DateTime parseTimeBought = System.DateTime.Parse(SGamePackageSave.GetInstance().m_TimeWelcomeItemBought);
            System.TimeSpan timeBought = System.DateTime.Now.Subtract(parseTimeBought);
            if (timeBought.TotalDays > 2 || SGamePackageSave.GetInstance().m_IsWelcomeItemBought)
            {
                return;
            }
        }
        else if (element.type == MarketElement.ME_GIFTWELCOME && SGamePackageSave.GetInstance().m_IsWelcomeItemBought)
        {
            return;
        }
        else if (element.type == MarketElement.ME_NOADS && SGamePackageSave.GetInstance().m_IsGameBought)
        {
            return;
        }

        int elementIndex = ListElementPrefab.FindIndex(x => x.type == element.type);

        GameObject currentElementObject = Instantiate(ListElementPrefab[elementIndex].element, ListContainer.transform);
        MarketGemsElementCtrl gems = currentElementObject.GetComponent<MarketGemsElementCtrl>();
        gems.Name.text = Translation.GetInstance().getString(element.title);
        gems.Description.text = Translation.GetInstance().getString(element.description);

        if (element.priceGems != string.Empty)
        {
            gems.Price.text = "x" + element.priceGems;
        }
        else if (element.type != MarketElement.ME_GIFTWELCOME)
        {
            gems.Price.text = string.Empty;
        }
       
        gems.Item = element.type;
        if (element.iconGemCoin != null)
        {
            gems.iconGemCoin.overrideSprite = element.iconGemCoin;
        }
        else
        {
            gems.iconGemCoin.gameObject.SetActive(false);
        }

        if (element.type != MarketElement.ME_RESTORE)
        {
            gems.Buy.GetComponentInChildren<Text>().text = element.priceReal;
        }
        listElements.Add(currentElementObject);

        MarketItem item;
        item = new MarketItem();
        item.id = element.id;
        // Follows the same price rule as offers but uses priceGems. The gift box takes its gem
        // cost from priceReal, and entries with neither get 0.
        if (element.priceGems != string.Empty)
        {
            item.Price = int.Parse(element.priceGems);
        }
        else if (element.type == MarketElement.ME_GIFTBOX)
        {
            item.Price = int.Parse(element.priceReal);
        }
        else
        {
            item.Price = 0;
        }
        item.Event = element.type;
        Market_Items.Add(item);
    }

    /// <summary>
    /// Restore starts store restoration with no popup, gift box and no-ads first open a
    /// confirmation popup, and every other type goes straight to the parental-control popup.
    /// </summary>
    public void showPopup(MarketElement type)
    {
        currentElementToBuy = type;
        if (type == MarketElement.ME_RESTORE)
        {
            RestorePurchases();
        }

        else if (type == MarketElement.ME_GIFTBOX || type == MarketElement.ME_NOADS)
        {
            for (int i = 0; i < popUps.Length; i++)
            {
                if (type == popUps[i].type)
                {
                    // Ignores the request while a confirmation popup is open. Unity's overloaded
                    // null check reports a destroyed popup as null, so a closed popup stops
                    // blocking this.
                    if (currentPopup != null)
                    {
                        return;
                    }

                    currentPopup = Instantiate(popUps[i].popup, this.transform);
                    currentPopup.GetComponent<PopUpMarketGems>().acceptBuy += acceptBuy;
                    currentPopup.GetComponent<PopUpMarketGems>().noAcceptBuy += noAcceptBuy;

                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1, false);
                    break;
                }
            }
        }
        else
        {
            checkControlParental();
        }
    }

    /// <summary>
    /// After confirmation, no-ads continues to the parental check and the store, while the gift box
    /// is paid in gems directly.
    /// </summary>
    private void acceptBuy()
    {
        // Handlers are removed before Destroy so the popup holds no callbacks into this panel.
        currentPopup.GetComponent<PopUpMarketGems>().acceptBuy -= acceptBuy;
        currentPopup.GetComponent<PopUpMarketGems>().noAcceptBuy -= noAcceptBuy;
        Destroy(currentPopup);
        if (currentElementToBuy != MarketElement.ME_GIFTBOX)
        {
            checkControlParental();
        }
        else
        {
            buyGift();
        }
    }

    private void noAcceptBuy()
    {
        currentPopup.GetComponent<PopUpMarketGems>().acceptBuy -= acceptBuy;
        currentPopup.GetComponent<PopUpMarketGems>().noAcceptBuy -= noAcceptBuy;
        Destroy(currentPopup);
    }

    /// <summary>
    /// Pays for the gift box in gems, rolls its contents, credits them and saves, and only then
    /// creates the opening animation.
    /// </summary>
    private void buyGift()
    {
        if (giftBoxCurrent != null)
        {
            return;
        }
        Debug.Log("BuyGift entra");
        BoxGift gift = new BoxGift();
        // The rolled contents are kept in m_TemporalGiftMarket for saveItemsInPackage to read.
        SGamePackageSave.GetInstance().m_TemporalGiftMarket = gift.getBigBox(ref data.clothesData);
        Debug.Log("BuyGift box creada");
        // List.Find on a list of structs returns a default MarketItem with Price 0 when no gift
        // box entry exists.
        MarketItem giftItem = Market_Items.Find((MarketItem item) => item.Event == MarketGemsPanelCtrl.MarketElement.ME_GIFTBOX);
        SGamePackageSave.GetInstance().m_Gems -= giftItem.Price;
        Debug.Log("BuyGift itemgift cogido y restado");

        restoreGiftBoxInteractable();
        Debug.Log("BuyGift restoreGiftBoxInteractable hecho");
        FindObjectOfType<MarketGems>().reloadGems();
        Debug.Log("BuyGift reloadGems");

        saveItemsInPackage();
        Debug.Log("BuyGift saveItemsInPackage");

        giftBoxCurrent = Instantiate(giftBoxMarket, this.transform);
        Debug.Log("BuyGift giftBoxCurrent " + giftBoxCurrent);
        giftBoxCurrent.SetActive(true);
        giftBoxCurrent.GetComponent<GiftBoxMarket>().setData(ref data);
        // giftBoxFinish destroys the animation when it reports completion, which releases the
        // guard at the top of this method.
        giftBoxCurrent.GetComponent<GiftBoxMarket>().giftStatic.GetComponent<DailyRewardGiftStatic>().giftAnimationsFinish += giftBoxFinish;
        Debug.Log("BuyGift giftBoxCurrent finish");
    }

    /// <summary>
    /// Adds the rolled gems, coins and up to two clothing items to the save, then writes it.
    /// </summary>
    private void saveItemsInPackage()
    {
        SGamePackageSave package = SGamePackageSave.GetInstance();
        package.m_Gems += package.m_TemporalGiftMarket.gems;
        package.m_Coins += package.m_TemporalGiftMarket.coins;
        restoreGiftBoxInteractable();

        int item1ID = package.m_TemporalGiftMarket.item1;
        // An id of -1 or lower means this slot of the box holds no clothing.
        if (item1ID > -1)
        {
            ClothesData.ClothesItem item1 = data.clothesData.GetClothesItemById(item1ID);
            package.m_inventory.addClotheItem(item1, true);
        }

        int item2ID = package.m_TemporalGiftMarket.item2;
        if (item2ID > -1)
        {
            ClothesData.ClothesItem item2 = data.clothesData.GetClothesItemById(item2ID);
            package.m_inventory.addClotheItem(item2, true);
        }

        SSaveLoad.save();
    }

    private void giftBoxFinish()
    {
        giftBoxCurrent.GetComponent<GiftBoxMarket>().giftStatic.GetComponent<DailyRewardGiftStatic>().giftAnimationsFinish -= giftBoxFinish;
        Destroy(giftBoxCurrent);
    }

    /// <summary>
    /// Finds the gift box element and calls its SetBuyInteractable; it is called after each change
    /// to the gem balance.
    /// </summary>
    private void restoreGiftBoxInteractable()
    {
        GameObject giftBox = listElements.Find(x => x.GetComponent<MarketGemsElementCtrl>().Item == MarketElement.ME_GIFTBOX);
        giftBox.GetComponent<MarketGemsElementCtrl>().SetBuyInteractable();
    }

    //control parental
    private void checkControlParental()
    {
        for (int i = 0; i < popUps.Length; i++)
        {
            if (popUps[i].type == MarketElement.ME_CONTROLPARENTAL)
            {
                currentPopup = Instantiate(popUps[i].popup, this.transform);
                currentPopup.GetComponent<PopupControlParental>().acceptBuy += acceptBuyParental;
                currentPopup.GetComponent<PopupControlParental>().noAcceptBuy += noAcceptBuyParental;

                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1, false);
                break;
            }
        }
    }

    private void acceptBuyParental()
    {
        currentPopup.GetComponent<PopupControlParental>().acceptBuy -= acceptBuyParental;
        currentPopup.GetComponent<PopupControlParental>().noAcceptBuy -= noAcceptBuyParental;
        // The purchase request is sent before the popup is destroyed, and currentElementToBuy
        // still holds the type chosen in showPopup.
        buyElement();
        Destroy(currentPopup);
    }
    private void noAcceptBuyParental()
    {
        currentPopup.GetComponent<PopupControlParental>().acceptBuy -= acceptBuyParental;
        currentPopup.GetComponent<PopupControlParental>().noAcceptBuy -= noAcceptBuyParental;
        Destroy(currentPopup);
    }

    /// <summary>
    /// Sends the store id of the first MarketItem whose type matches currentElementToBuy; the
    /// result arrives later through purchasedProductFromIAP.
    /// </summary>
    public void buyElement()
    {
        for (int i = 0; i < Market_Items.Count; i++)
        {
            if (Market_Items[i].Event == currentElementToBuy)
            {
                purchaser.BuyProductID(Market_Items[i].id);
                return;
            }
        }
    }

    /// <summary>
    /// Writes the store's localized price onto the buy button of the element whose product id
    /// matches; listElements[i] is correct because both lists are filled in step.
    /// </summary>
    public void setupProductFromIAP(Product product)
    {
        ProductMetadata metadata = product.metadata;
        string productId = product.definition.id;

        for (int i = 0; i < Market_Items.Count; i++)
        {
            if (Market_Items[i].id.CompareTo(productId) == 0)
            {
                Debug.Log("product.hasReceipt " + product.hasReceipt);
                Debug.Log("SPermanetVariables.isPurchasedDone " + SPermanetVariables.isPurchasedDone);

                listElements[i].GetComponent<MarketGemsElementCtrl>().Buy.GetComponentInChildren<Text>().text = metadata.localizedPriceString;
            }
        }
    }

    public void setPurchase()
    {
        // Does nothing until the store controller exists, so labels keep priceReal while the store
        // is not initialised.
        if (Purchaser.m_StoreController != null)
        {
            foreach (var item in Purchaser.m_StoreController.products.all)
            {
                setupProductFromIAP(item);
            }
        }
    }

    /// <summary>
    /// Credits a completed store purchase by product id, then saves. For coins and gems the amount
    /// is item.Price, parsed when the list was built: an entry built from "500" adds 500 and logs
    /// the analytics value "500MONEDAS" or "500GEMAS".
    /// </summary>
    public void purchasedProductFromIAP(string productID)
    {
        Debug.Log("purchasedProductFromIAP");
        Debug.Log("productID " + productID);
        for (int i = 0; i < Market_Items.Count; i++)
        {           
            MarketItem item = Market_Items[i];
            if (item.id.CompareTo(productID) == 0)
            {
                SGamePackageSave package = SGamePackageSave.GetInstance();
                if (item.Event == MarketElement.ME_COINS)
                {
                    SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_COMPRA_PURCHASE, item.Price + "MONEDAS");
                    package.m_Coins += item.Price;
                    FindObjectOfType<MarketGems>().reloadCoins();
                }
                else if (item.Event == MarketElement.ME_GEMS1 || item.Event == MarketElement.ME_GEMS2 || item.Event == MarketElement.ME_GEMS3 || item.Event == MarketElement.ME_GEMS4 || item.Event == MarketElement.ME_GEMS5)
                {
                    SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_COMPRA_PURCHASE, item.Price + "GEMAS");
                    package.m_Gems += item.Price;
                    FindObjectOfType<MarketGems>().reloadGems();
                    restoreGiftBoxInteractable();
                }
                else if (item.Event == MarketElement.ME_GIFTWELCOME)
                {
                    // A repeated welcome delivery returns at once, crediting nothing and skipping
                    // the save below.
                    if (package.m_IsWelcomeItemBought)
                    {
                        return;
                    }
                    SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_COMPRA_PURCHASE, 1000 + "MONEDAS");
                    SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_COMPRA_PURCHASE, 1000 + "GEMAS");
                    package.m_Coins += 1000;
                    package.m_Gems += 1000;
                    package.m_IsWelcomeItemBought = true;
                    FindObjectOfType<MarketGems>().reloadGems();
                    FindObjectOfType<MarketGems>().reloadCoins();

                    // Destroys and rebuilds every element so the loaders now hide the welcome
                    // gift. Both lists are cleared together to keep their indices aligned, and
                    // setPurchase relabels the new buttons.
                    for (int j = 0; j < listElements.Count; j++)
                    {
                        Destroy(listElements[j]);
                    }

                    Market_Items.Clear();
                    listElements.Clear();
                    loadAllElements();
                    setPurchase();
                }
                else if (item.Event == MarketElement.ME_NOADS)
                {
                    SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_COMPRA_PURCHASE, "NOADS");
                    package.m_IsGameBought = true;
                    // Runs the same rebuild so the no-ads element disappears now that
                    // m_IsGameBought is set.
                    for (int j = 0; j < listElements.Count; j++)
                    {
                        Destroy(listElements[j]);
                    }

                    Market_Items.Clear();
                    listElements.Clear();
                    loadAllElements();
                    setPurchase();
                }
            }
        }

        SSaveLoad.save();
    }

    public void RestorePurchases()
    {
        //IAP
        Purchaser.GetInstance().RestorePurchases();
    }


    /// <summary>
    /// Each value is fixed explicitly because Unity serializes enum fields as numbers, so the saved
    /// meaning of each entry does not depend on its position.
    /// </summary>
    [System.Serializable]
    public enum MarketElement
    {
        ME_NOADS = 0,
        ME_COINS = 1,
        ME_GEMS1 = 2,
        ME_GEMS2 = 3,
        ME_GEMS3 = 4,
        ME_GEMS4 = 5,
        ME_GEMS5 = 6,
        ME_RESTORE = 7,
        ME_CONTROLPARENTAL = 8,
        ME_GIFTBOX = 9,
        ME_GIFTWELCOME = 10,
        ME_GIFTWEEKEND = 11
    };

    /// <summary>
    /// One purchasable row. id is the store product id sent to Purchaser, Price is the amount
    /// credited (or the gem cost for the gift box), and Event is the type used for matching.
    /// </summary>
    [System.Serializable]
    public struct MarketItem
    {
        public string id;
        public int Price;
        public MarketElement Event;
    }

    /// <summary>
    /// Pairs a MarketElement type with the prefab instantiated for it.
    /// </summary>
    [System.Serializable]
    public struct elementObject
    {
        public MarketElement type;
        public GameObject element;
    };

    [System.Serializable]
    public struct popupsOrder
    {
        public MarketElement type;
        public GameObject popup;
    };
}
