/*
 * Fills a shop list with one element per food item whose type matches MarketTypeIndex, copying
 * icon, translated texts, price, level and UID into each element, then scrolls the list to the
 * top. Each element's buy delegate sends the item's UID through OnBuyElement to the parent
 * MarketCtrl, which checks the coin balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketPanelCtrl : MonoBehaviour
{

    /// <summary>
    /// Compared with each food's type cast to int, so it must hold the numeric value of the wanted
    /// type.
    /// </summary>
    public int MarketTypeIndex;

    //UI References
    public GameObject ListContainer;
    public GameObject ListElementPrefab;

    //Power Control reference
    private MarketCtrl marketCtr;

    // Use this for initialization
    void Start()
    {
        //Connect with the controller
        marketCtr = GetComponentInParent<MarketCtrl>();

        //Create the lists according to the market type
        FoodDataItem data = marketCtr.data;
        for (int i = 0; i < data.food.Count; i++)
        {
            FoodDataItem.FoodItem food = data.food[i];

            if ((int)food.type != MarketTypeIndex)
            {
                continue;
            }

            GameObject marketElement = Instantiate(ListElementPrefab, ListContainer.transform);

            //Give all data to the visual element
            MarketElementCtrl marketElementCtrl = marketElement.GetComponent<MarketElementCtrl>();
            marketElementCtrl.Icon.overrideSprite = food.icon;
            marketElementCtrl.Name.text = Translation.GetInstance().getString(food.name);
            marketElementCtrl.Description.text = Translation.GetInstance().getString(food.description);
            marketElementCtrl.iPrice = food.coins;
            marketElementCtrl.Price.text = food.coins.ToString();
            // On purchase the element reports this UID, not its position in data.food.
            marketElementCtrl.ItemIndexInData = food.UID;
            marketElementCtrl.level = food.level;
            marketElementCtrl.indexItemDelegate += this.OnBuyElement;
            marketElementCtrl.feedback.GetComponent<Image>().overrideSprite = food.icon;
        }

        ListContainer.GetComponentInParent<ScrollRect>().normalizedPosition = new Vector2(0.0f, 1.0f);
    }

    public void OnBuyElement(int uid)
    {
        if (marketCtr != null)
        {
            marketCtr.checkEnoughCoins(uid);
        }
    }
}
