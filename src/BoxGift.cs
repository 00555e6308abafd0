/*
 * Builds the contents of reward boxes. Small boxes give 100 coins and 5 gems three times in four,
 * otherwise 50 coins and 10 gems, and the day-5 small box is a fixed 200 coins and 50 gems. Big
 * boxes roll coins and gems the same way and add two clothing UIDs. The special box depends on
 * tutorial mode. Each getter fills a fresh struct and returns it by value, reading from the data
 * source the caller passes by ref. getRarityItem chooses the clothing for big boxes: it rolls a
 * sub-tier, drops clothes already in the saved inventory and returns -1 after two failed attempts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoxGift : MonoBehaviour
{
    /// <summary>
    /// Result of a big box: currency plus two clothing UIDs, where -1 means no unowned item was
    /// found.
    /// </summary>
    public struct bigBox
    {
        public int coins;
        public int gems;
        public int item1;
        public int item2;
    };
    public struct smallBox
    {
        public int coins;
        public int gems;
    };
    public struct smallBoxDay5
    {
        public int coins;
        public int gems;
    };
    /// <summary>
    /// itemFree and itemPremium hold a clothing UID or -1 for none; getSpecialBox always sets food
    /// to a list, empty in tutorial mode.
    /// </summary>
    public struct specialBox
    {
        public int coins;
        public int gems;
        public int itemFree;
        public int itemPremium;
        // Comida de la caja especial
        public List<FoodDataItem.FoodItem> food;
    };

    private enum typeBox
    {
        TB_SMALL = 0,
        TB_BIG,
        TB_SPECIAL
    };

    ///----------------------------------
    public smallBox getSmallBox(ref ParametersDataGame data)
    {
        BoxGift.smallBox box = new smallBox();

        // The int overload of Random.Range excludes its maximum, so prob is 0..3. Values 0-2 (a
        // 75% chance) give 100 coins and 5 gems, and 3 (25%) gives 50 coins and 10 gems.
        int prob = UnityEngine.Random.Range(0, 4);
        int coins, gems;
        if (prob >= 0 && prob < 3)
        {
            coins = 100;
            gems = 5;
        }
        else
        {
            coins = 50;
            gems = 10;
        }
        box.coins = coins;
        box.gems = gems;

        return box;
    }

    ///----------------------------------
    public smallBoxDay5 getSmallBoxDay5(ref ParametersDataGame data)
    {
        // No roll here: every call returns the same 200 coins and 50 gems.
        smallBoxDay5 box = new smallBoxDay5();

        int coins;
        int gems;

        coins = 200;
        gems = 50;

        box.coins = coins;
        box.gems = gems;

        return box;
    }
    ///----------------------------------
    public bigBox getBigBox(ref ClothesData data)
    {
        BoxGift.bigBox box = new BoxGift.bigBox();
        // Same 3-in-4 split as the small box but with more gems: 100/10 or 50/20.
        int prob = UnityEngine.Random.Range(0, 4);

        int coins, gems;
        if (prob >= 0 && prob < 3)
        {
            coins = 100;
            gems = 10;
        }
        else
        {
            coins = 50;
            gems = 20;
        }
        box.coins = coins;
        box.gems = gems;

        // item1 always comes from the common tier (rarity 0). item2 stays common when prob2 is 0-2
        // and moves to the rarer tier (rarity 1) only when prob2 is 3.
        int prob2 = UnityEngine.Random.Range(0, 4);
        box.item1 = getRarityItem(0, ref data);
        if (prob2 >= 0 && prob2 < 3)
        {
            box.item2 = getRarityItem(0, ref data);
        }
        else
        {
            box.item2 = getRarityItem(1, ref data);
        }
        return box;
    }
    ///----------------------------------
    public specialBox getSpecialBox(ref FoodDataItem data)
    {
        BoxGift.specialBox box = new BoxGift.specialBox();
        // Tutorial mode gives a fixed free item, no currency and an empty food list. Otherwise the
        // box holds 200 coins and 50 gems, no clothing, and food picked for the saved player
        // level.
        if (SPermanetVariables.InTutorialMode)
        {
            box.coins = 0;
            box.gems = 0;
            box.itemFree = 2022;
            box.itemPremium = -1;
            box.food = new List<FoodDataItem.FoodItem>();
        }
        else
        {
            box.coins = 200;
            box.gems = 50;
            box.itemFree = -1;
            box.itemPremium = -1;
            box.food = data.GetFoodByLevel((int)SGamePackageSave.GetInstance().m_Level);
        }
        return box;
    }
    ///----------------------------------
    int getRarityItem(int rarity, ref ClothesData data)
    {
        // Each attempt rerolls the tier. Rarity 0 maps to clothes rarity 1 (75%) or 2 (25%), and
        // rarity 1 maps to 3 or 4. Any other rarity leaves the list empty, so both attempts fail
        // and the result is -1.
        List<ClothesData.ClothesItem> clothList = new List<ClothesData.ClothesItem>();
        // Repetir dos veces para intentar dar un item que el usuario no tiene ya
        for (int i = 0; i < 2; i++)
        {
            clothList.Clear();
            int prob = UnityEngine.Random.Range(0, 4);
            if (prob >= 0 && prob < 3)
            {
                if (rarity == 0)
                {
                    clothList = data.getClotheByRarity(1);
                }
                else if (rarity == 1)
                {
                    clothList = data.getClotheByRarity(3);
                }
                if (clothList.Count > 0)
                {
                    List<InventoryData.Cloth> cloth = SGamePackageSave.GetInstance().m_inventory.getClothItems();

                    for (int j = 0; j < cloth.Count; j++)
                    {
                        // For each owned cloth, only the first entry with the same UID is removed.
                        // The lambda reads j during this synchronous call.
                        int index = clothList.FindIndex((item) => { return item.UID == cloth[j].IdCloth; });
                        if (index >= 0)
                        {
                            clothList.RemoveAt(index);
                        }
                    }
                    if (clothList.Count > 0)
                    {
                        // The upper bound is exclusive, so range always indexes a remaining
                        // candidate, 0..Count-1.
                        int range = UnityEngine.Random.Range(0, clothList.Count);
                        return clothList[range].UID;
                    }
                }
            }
            else if (prob == 3)
            {
                if (rarity == 0)
                {
                    clothList = data.getClotheByRarity(2);
                }
                else if (rarity == 1)
                {
                    clothList = data.getClotheByRarity(4);
                }

                if (clothList.Count > 0)
                {
                    List<InventoryData.Cloth> cloth = SGamePackageSave.GetInstance().m_inventory.getClothItems();

                    for (int j = 0; j < cloth.Count; j++)
                    {
                        int index = clothList.FindIndex((item) => { return item.UID == cloth[j].IdCloth; });
                        if (index >= 0)
                        {
                            clothList.RemoveAt(index);
                        }
                    }
                    if (clothList.Count > 0)
                    {
                        int range = UnityEngine.Random.Range(0, clothList.Count);
                        return clothList[range].UID;
                    }
                }
            }
        }
        // Reached when both attempts found no unowned cloth in the rolled tiers; bigBox stores the
        // -1 as is.
        return -1;
    }
}
