/*
 * Keeps a catalogue of clothing entries in a data asset, alongside body and leg texture arrays.
 * AddClothe inserts an entry or updates the one with the same UID, and the query methods filter
 * that same list by UID, by type, or by rarity for rewards. The list must exist before AddClothe
 * runs, so init is needed on an asset whose list is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "clothes", menuName = "Data/ClothesData", order = 3)]
public class ClothesData : TrScriptableObject
{
    public enum ClothesType
    {
        CT_SHIRT,
        CT_CAPS,
        CT_PANTS,
        CT_DISGUISE
    }

    [System.Serializable]
    public struct ClothesItem
    {
        public int UID;
        public ClothesType type;
        public bool elegibleForReward;
        [TrText]
        public string name;
        [TrText]
        public string description;
        public int resource_index;
        public int coins;
        public int gems;
        public int level;
    }

	[Header("Body Textures")]
	public Texture[] Bodies;
	
	[Header("Legs Textures")]
	public Texture[] Legs;

    [Header("Clothes")]
    public List<ClothesItem> clothes;

    public void init()
    {
        clothes = new List<ClothesItem>();      
    }
       
    public void AddClothe(int uid, string name, int resource_index, int type, int rarity, int gems, int coins)
    {
        // FindIndex returns -1 when no entry has this UID, which chooses between appending and
        // updating in place.
        int indexItem = clothes.FindIndex(x => x.UID == uid);
        if (indexItem == -1)
        {
            ClothesItem item = new ClothesItem();
            item.UID = uid;
            // The integer follows the enum order, so 0 gives CT_SHIRT and 3 gives CT_DISGUISE.
            item.type = (ClothesType)type;
            item.elegibleForReward = true;
            item.name = name;
            item.description = String.Empty;
            item.resource_index = resource_index;
            item.coins = coins;
            item.gems = gems;
            // Rarity is stored in level, the field getClotheByRarity compares against.
            item.level = rarity;
            clothes.Add(item);
        }
        else
        {
            // ClothesItem is a struct, so this is a copy; the write back into the list further
            // down is what makes the edits stick.
            ClothesItem item = clothes[indexItem];
            item.UID = uid;
            item.type = (ClothesType)type;
            item.elegibleForReward = true;
            // A name that Translation reports as translated is kept; any other name is replaced by
            // the incoming one.
            if (!Translation.GetInstance().isTranslatedString(item.name))
                item.name = name;
            if (!Translation.GetInstance().isTranslatedString(item.description))
                item.description = String.Empty;
            item.resource_index = resource_index;
            item.coins = coins;
            item.gems = gems;
            item.level = rarity;
            clothes[indexItem] = item;
        }
    }

    public ClothesItem GetClothesItemById(int uid)
    {
        // With no match, Find returns a default ClothesItem (UID 0, null strings) rather than
        // null.
        return clothes.Find(x => x.UID == uid);
    }

    public List<ClothesItem> GetAllClothesItemOfType(ClothesType type)
    {
        return clothes.FindAll(x => x.type == type);
    }

    public List<ClothesItem> getClotheByRarity(int rarity)
    {
        // Only reward-eligible items of that level that cost a nonzero number of coins or gems are
        // returned.
        List<ClothesItem> clothesByRarity = clothes.FindAll(x => x.elegibleForReward && x.level == rarity && (x.coins != 0 || x.gems != 0) );
        return clothesByRarity;
    }
}
