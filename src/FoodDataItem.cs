/*
 * Keeps the catalogue of food items as a data asset. AddFood upserts an item by UID, resolving its
 * icon by name against a sprite sheet loaded once per call. The query methods filter the same list
 * by UID, by type, or by level among items not flagged for rewards. On update, name and
 * description are kept when Translation reports them as translated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "foodItem", menuName = "Data/FoodDataItem", order = 4)]
public class FoodDataItem : TrScriptableObject
{
    public enum FoodType
    {
        /// <summary>
        /// Numbering starts at 0, so the int type passed to AddFood maps in declaration order; for
        /// example, 6 gives MT_MEDICINE.
        /// </summary>
        MT_FRUIT = 0,
        MT_CAKE,
        MT_MEAT,
        MT_FISH,
        MT_DRINK,
        MT_BAKE,
        MT_MEDICINE
    }

    [Serializable]
    public struct FoodItem
    {
        public int UID;
        public FoodType type;
        public bool elegibleForReward;
        [TrText]
        public string name;
        [TrText]
        public string description;
        public Sprite icon;
        public int resource_index;
        public int coins;
        public int gems;
        public int level;
    }

    [Header("Food")]
    public List<FoodItem> food;

    public void init()
    {
        food = new List<FoodItem>();
        
    }

    public void AddFood(int uid, String itemName, int price, int type, String description, String icon, int level)
    {
        // The sheet is loaded once here and passed to getResource, so each added item does not
        // reload it.
        Sprite[] icons = Resources.LoadAll<Sprite>("images/FoodPack");
        int indexItem = food.FindIndex(x => x.UID == uid);
        if (indexItem == -1)
        {
            FoodItem item = new FoodItem();
            item.UID = uid;
            item.type = (FoodType) type;
            // Food is always marked as not reward-eligible, which keeps every added item visible
            // to GetAllFood and GetFoodByLevel.
            item.elegibleForReward = false;
            item.name = itemName;
            item.description = description;
            item.icon = getResource(icon, ref icons);
            // The single price goes to coins, and gems are always set to zero.
            item.coins = price;
            item.gems = 0;
            item.level = level;
            food.Add(item);
        }
        else
        {            
            FoodItem item = food[indexItem];
            item.UID = uid;
            item.type = (FoodType)type;
            item.elegibleForReward = false;
            // A name that Translation reports as translated is kept; otherwise the incoming name
            // replaces it.
            if (!Translation.GetInstance().isTranslatedString(item.name))
                item.name = itemName;
            if (!Translation.GetInstance().isTranslatedString(item.description))
                item.description = description;
            item.icon = getResource(icon, ref icons);
            item.coins = price;
            item.gems = 0;
            item.level = level;
            food[indexItem] = item;
        }

    }

    private Sprite getResource(String nameIcon, ref Sprite[] icons)
	{		
		for(int i = 0; i < icons.Length; i++)
		{
			String name = icons[i].name.Replace(".png", String.Empty);
            // The comparison ignores case after the ".png" suffix is stripped.
            if (nameIcon.ToLower().CompareTo(name.ToLower()) == 0)
			{
				return icons[i];
			}
		}
		
		// With no match, the first sprite in the sheet is used.
		return icons[0];
	}

    public FoodItem GetMarketItemById(int uid)
    {
        // With no match, Find returns a default FoodItem with UID 0.
        return food.Find(x => x.UID == uid);
    }

    public List<FoodItem> GetAllMarketItemOfType(FoodType type)
    {
        List<FoodItem> items = food.FindAll(x => x.type == type);
        return items;
    }

    public List<FoodItem> GetAllFood()
    {
        // Excludes entries flagged as reward-eligible; items added through AddFood always pass
        // this filter.
        List<FoodItem> items = food.FindAll(x => x.elegibleForReward == false);
        return items;
    }

    public List<FoodItem> GetFoodByLevel(int level)
    {
        List<FoodItem> items = food.FindAll(x => !x.elegibleForReward && x.level == level);
        return items;
    }
}
