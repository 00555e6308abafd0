/*
 * Holds the player's serializable inventory: food stacks in the fridge, owned clothes in four
 * lists by kind, furniture items, IDs of clothes already viewed and 30 star flags. Food is counted
 * per id, and each clothes list keeps an id at most once. The new-clothes checks compare the whole
 * clothes catalogue from SGameIA.data with viewedClothes, not with what is owned.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;
using UnityEngine.UI;

#region INVENTORY DATA

[System.Serializable]
public class InventoryData
{

	[System.Serializable]
	public struct Food
	{
		/// <summary>
		/// One fridge stack: a food id and how many of it are held. The constructor starts a stack
		/// at 1.
		/// </summary>
		public int IdFood;
		public int Amount;
		public Food(int id)
		{
			IdFood = id;
			Amount = 1;
		}
	}

    [System.Serializable]
    public struct Cloth
    {
        public int IdCloth;
        public bool isNew;
    }

    [System.Serializable]
    public struct Forniture
    {
        public int IdItem;
    }

    public List<Food>       fridge;
    public List<Cloth>      disguises;
    public List<Cloth>        caps;
    public List<Cloth>      shirts;
    public List<Cloth>      pants;
    public List<int>        viewedClothes;

    public List<Forniture>    chest;

    public List<bool>       ActiveStars;

    public InventoryData()
    {
        fridge          = new List<Food>();
        disguises       = new List<Cloth>();
        caps            = new List<Cloth>();
        shirts          = new List<Cloth>();
        pants           = new List<Cloth>();
        ActiveStars     = new List<bool>();
        viewedClothes   = new List<int>();
        
        // Thirty slots are created up front, all false, so indices 0 to 29 can be read or set
        // without adding.
        for (int i = 0; i < 30; ++i)
        {
            ActiveStars.Add(false);
        }
        
    }

	public void addFood(int id)
	{
		for (int i = 0; i < fridge.Count; ++i)
		{
			if (id == fridge[i].IdFood)
			{
				// Food is a struct, so the entry is copied, changed and written back. Adding id 5
				// twice gives one entry with Amount 2.
				Food food = fridge[i];
				food.Amount++;

				fridge[i] = food;

				return;
			}
		}

		// An id not yet in the fridge starts a new stack of 1.
		Food f = new Food(id);
		fridge.Add(f);
	}

    /// <summary>
    /// Takes one from the first matching stack and removes the entry when it reaches zero. With
    /// allFood true, a stack of 3 is removed at once. An id not present only logs an error.
    /// </summary>
    public void removeFood(int id, bool allFood = false)
    {
        for (int i = 0; i < fridge.Count; ++i)
        {
            if (id == fridge[i].IdFood)
            {
                Food food = fridge[i];
                food.Amount--;

                if(food.Amount <= 0 || allFood) 
                {
                    fridge.RemoveAt(i);
                }
                else
                {
                    fridge[i] = food;
                }
                return;
            }
        }
        Debug.LogError("Item doesn't exist");
    }

	public List<Food>  fridgeElements()
	{
		// Returns the stored list itself, so a caller's edits change the inventory.
		return fridge;
	}

    public void addDisguise(int id, bool fromChest = false) 
    { 
        // A repeated id is ignored. isNew records whether the item came from a chest, and caps,
        // shirts and pants follow the same rule.
        if (disguises.FindIndex(item => item.IdCloth == id) < 0)
        {
            Cloth cloth;
            cloth.IdCloth = id;
            cloth.isNew = fromChest;
            disguises.Add(cloth);
        }
    }
    public void addCaps(int id, bool fromChest = false)
    {
        if (caps.FindIndex(item => item.IdCloth == id) < 0)
        {
            Cloth cloth;
            cloth.IdCloth = id;
            cloth.isNew = fromChest;
            caps.Add(cloth);
        }
    }

    public void addShirts(int id, bool fromChest = false)
    {
        if (shirts.FindIndex(item => item.IdCloth == id) < 0)
        {
            Cloth cloth;
            cloth.IdCloth = id;
            cloth.isNew = fromChest;
            shirts.Add(cloth);
        }
    }

    public void addPants(int id, bool fromChest = false)
    {
        if (pants.FindIndex(item => item.IdCloth == id) < 0)
        {
            Cloth cloth;
            cloth.IdCloth = id;
            cloth.isNew = fromChest;
            pants.Add(cloth);
        }
    }

    public void addClotheItem(ClothesData.ClothesItem itemMarket, bool fromChest)
    {
        // Routes by catalogue type to the matching list. Any other type adds nothing.
        if (itemMarket.type == ClothesData.ClothesType.CT_DISGUISE)
        {
            addDisguise(itemMarket.UID, fromChest);
        }
        else if (itemMarket.type == ClothesData.ClothesType.CT_CAPS)
        {
            addCaps(itemMarket.UID, fromChest);
        }
        else if (itemMarket.type == ClothesData.ClothesType.CT_PANTS)
        {
            addPants(itemMarket.UID, fromChest);
        }
        else if (itemMarket.type == ClothesData.ClothesType.CT_SHIRT)
        {
            addShirts(itemMarket.UID, fromChest);
        }
    }

    public List<Cloth> getClothItems()
    {
        // Builds a new list in the order disguises, caps, shirts, pants. Adding to or removing
        // from it leaves the stored lists unchanged.
        List<Cloth> cloths = new List<Cloth>();

        foreach (Cloth cloth in disguises)
        {
            cloths.Add(cloth);
        }

        foreach (Cloth cloth in caps)
        {
            cloths.Add(cloth);
        }

        foreach (Cloth cloth in shirts)
        {
            cloths.Add(cloth);
        }

        foreach (Cloth cloth in pants)
        {
            cloths.Add(cloth);
        }

        return cloths;
    }

    public bool HasNewClothes()
    {
        // Stops at the first kind that has an unviewed item, checking shirts first.
        return HasNewShirts() || HasNewCaps() || HasNewPants() || HasNewDisguies();
    }

    public bool HasNewShirts()
    {
        // Gives true when any catalogue shirt's UID is missing from viewedClothes, owned or not.
        // An empty catalogue gives false. The other three checks work the same way for their type.
        List<ClothesData.ClothesItem> clothesPerType = SGameIA.data.clothesData.GetAllClothesItemOfType(ClothesData.ClothesType.CT_SHIRT);

        foreach (ClothesData.ClothesItem item in clothesPerType)
        {
            if (!viewedClothes.Contains(item.UID))
            {
                return true;
            }
        }

        return false;
    }

    public bool HasNewCaps()
    {
        List<ClothesData.ClothesItem> clothesPerType = SGameIA.data.clothesData.GetAllClothesItemOfType(ClothesData.ClothesType.CT_CAPS);

        foreach (ClothesData.ClothesItem item in clothesPerType)
        {
            if (!viewedClothes.Contains(item.UID))
            {
                return true;
            }
        }

        return false;
    }

    public bool HasNewPants()
    {
        List<ClothesData.ClothesItem> clothesPerType = SGameIA.data.clothesData.GetAllClothesItemOfType(ClothesData.ClothesType.CT_PANTS);

        foreach (ClothesData.ClothesItem item in clothesPerType)
        {
            if (!viewedClothes.Contains(item.UID))
            {
                return true;
            }
        }

        return false;
    }
    
    public bool HasNewDisguies()
    {
        List<ClothesData.ClothesItem> clothesPerType = SGameIA.data.clothesData.GetAllClothesItemOfType(ClothesData.ClothesType.CT_DISGUISE);

        foreach (ClothesData.ClothesItem item in clothesPerType)
        {
            if (!viewedClothes.Contains(item.UID))
            {
                return true;
            }
        }

        return false;
    }
    
    public bool hasDisguise(int uid)
    {
        // Scans owned disguises only, not the catalogue.
        for (int i = 0; i < disguises.Count; i++)
        {
            if(disguises[i].IdCloth == uid)
                return true;
        }

        return false;
    }
}
#endregion
