/*
 * Runs a memory pairs game. Start fills the food and disguise reward slots from the save, deals
 * each reward onto two shuffled cards and enables input. Each tap flips a card, and every second
 * flip compares the two card types. A match hands the reward to UICardGame after half the wait; a
 * miss flips both cards back after the full wait and costs a life. Buttons stay disabled from the
 * comparison until popupFinish or the reset, and once every pair is matched the finish popup is
 * requested.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class managerCards : MonoBehaviour
{
    // Cards info.
    public GameObject[] cardsList;
    /// <summary>
    /// Indexed by CardType, so slot i holds the reward for type i and the array order must follow
    /// the enum. Slot i is dealt to the cards at shuffled positions 2i and 2i+1.
    /// </summary>
    public CardInfo[] imageCards;
    public int[] disguisesUID;

    // Game info.
    public UICardGame uiCardGame;
    public FoodDataItem foodData;
    public ClothesData clothesData;
    /// <summary>
    /// Seconds before a missed pair flips back; a match waits half of this, 0.75 s by default.
    /// </summary>
    float timeWaitingInReverse = 1.5f;
    int firstIndex;
    int secondIndex;
    CardType currentCardTypeReward;

    // Card game rules.
    int currentTurn, countSuccesses;
    bool isGameCompleted;

    [Serializable]
    public struct CardInfo
    {
        public int UID;
        public string name;
        public Sprite image;
        public CardType type;
        public int units;
    }

    public enum CardType
    {
        CT_MONEY,
        CT_MANYMONEY,
        CT_GEMS,
        CT_FOOD,
        CT_DISGUISES,
        CT_HEART,
        CT_NONE
    };

    // Use this for initialization
    void Start () {

        getFoodAndDisgueses();
        setInfoElements();
        enableButtons(true);
    }

    void getFoodAndDisgueses ()
    {
        // Collects the disguise UIDs that are missing from the inventory; one of them is picked at
        // random for the disguise slot.
        List<int> unlockedDisgueses = new List<int>(1);
        for (int i = 0; i < disguisesUID.Length; i++)
        {
            if (!SGamePackageSave.GetInstance().m_inventory.hasDisguise(disguisesUID[i]))
            {
                unlockedDisgueses.Add(disguisesUID[i]);
            }
        }

        if (unlockedDisgueses.Count > 0)
        {
            int clothes = UnityEngine.Random.Range(0, unlockedDisgueses.Count);
            imageCards[(int)CardType.CT_DISGUISES].name = Translation.GetInstance().getString(clothesData.GetClothesItemById(unlockedDisgueses[clothes]).name);
            imageCards[(int)CardType.CT_DISGUISES].UID = unlockedDisgueses[clothes];
        }

        // Foods from every level from 1 up to the player's level are eligible. At level 0 the list
        // stays empty, and the food slot keeps its inspector values.
        uint level = SGamePackageSave.GetInstance().m_Level;
        List <FoodDataItem.FoodItem> unlockedFoods = new List<FoodDataItem.FoodItem>();
        
        for (int level_i = 1; level_i <= level; level_i++)
        {
            unlockedFoods.AddRange(foodData.GetFoodByLevel(level_i));
        }

        if (unlockedFoods.Count > 0)
        {
            int food_i = UnityEngine.Random.Range(0, unlockedFoods.Count);
            imageCards[(int)CardType.CT_FOOD].name = unlockedFoods[food_i].name;
            imageCards[(int)CardType.CT_FOOD].image = unlockedFoods[food_i].icon;
            imageCards[(int)CardType.CT_FOOD].UID = unlockedFoods[food_i].UID;

            // With every disguise owned, slot 4 becomes a second food, removed from the list first
            // so it differs from slot 3; with only one eligible food both slots get that food.
            if (unlockedDisgueses.Count <= 0)
            {
                uiCardGame.hasAllDisgueses = true;
                if (unlockedFoods.Count > 1)
                {
                    unlockedFoods.RemoveAt(food_i);
                }
                int food2_i = UnityEngine.Random.Range(0, unlockedFoods.Count);
                imageCards[(int)CardType.CT_DISGUISES].name = unlockedFoods[food2_i].name;
                imageCards[(int)CardType.CT_DISGUISES].image = unlockedFoods[food2_i].icon;
                imageCards[(int)CardType.CT_DISGUISES].UID = unlockedFoods[food2_i].UID;
            }
        }
    }

    /// <summary>
    /// A card already marked used is rejected and shakes instead of flipping.
    /// </summary>
    bool checkCardRotation (int index)
    {
        // Check that card isn't active.
        if (cardsList[index].GetComponent<cardBehaviour>().getUsedCard())
        {
            cardsList[index].GetComponent<cardBehaviour>().playShake();
            return false;
        }
        return true;
    }

    public void activeCardRotation (int index)
    {
        // Check that index isn't greater than array.
        if (index >= cardsList.Length)
        {
            Debug.LogWarning("El indice " + index + " es mayor al numero de cartas " + cardsList.Length);
            return;
        }

        // Return if rotation isn't correct.
        if (!checkCardRotation(index))
        {
            return;
        }
        cardsList[index].GetComponent<cardBehaviour>().playRotation();

        // Count turns to check cards are equal or not.
        currentTurn++;
        // currentTurn counts flips in the current attempt. The first flip records its index, and
        // the second triggers checkCards, which resets the count to 0.
        if (currentTurn == 1)
        {
            firstIndex = index;
        } else if (currentTurn == 2)
        {
            secondIndex = index;
            checkCards();
        }
    }

    // Set random info.
    void setInfoElements ()
    {
        // For example, with 12 cards, numbers is a permutation of 0..11. The card at numbers[i]
        // gets reward slot i/2, so the cards at numbers[0] and numbers[1] both get slot 0, money.
        int[] numbers = getRandomNumbers(0, cardsList.Length);

        for (int i = 0; i < cardsList.Length; i++)
        {
            // ref passes the array element itself to setInfo rather than a copy of the struct.
            cardsList[numbers[i]].GetComponent<cardBehaviour>().setInfo(ref imageCards[i / 2]);
        }
    }

    // Enable or disable buttons.
    void enableButtons (bool enable)
    {
        foreach (GameObject card in cardsList)
        {
            card.GetComponent<cardBehaviour>().enableButton(enable);
        }
    }

    void checkCards ()
    {
        // Input stays off until the reward finishes or the cards reset, so a third card cannot
        // flip during the check.
        enableButtons(false);
        currentTurn = 0;

        cardBehaviour card1 = cardsList[firstIndex].GetComponent<cardBehaviour>();
        cardBehaviour card2 = cardsList[secondIndex].GetComponent<cardBehaviour>();

        CardType type1 = card1.getCardType();
        CardType type2 = card2.getCardType();

        if (type1 == type2)
        {
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_WINCARDS);
            currentCardTypeReward = type1;
            // This Invoke by name calls the parameterless launchPopupReward below, which reads
            // currentCardTypeReward.
            Invoke("launchPopupReward", timeWaitingInReverse / 2);
        } else
        {
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CARDGAME_FAIL);
            Invoke("resetCards", timeWaitingInReverse);
        }
    }

    void launchPopupReward ()
    {
        countSuccesses++;
        // The game is complete when the match count equals half the card count; for example, 6
        // matches finish a 12-card game.
        if (countSuccesses == (cardsList.Length / 2))
        {
            isGameCompleted = true;
        }
        uiCardGame.popupFinish += continuePlaying;
        uiCardGame.launchPopupReward(imageCards[(int)currentCardTypeReward]);
        currentCardTypeReward = CardType.CT_NONE;
    }

    public void continuePlaying ()
    {
        uiCardGame.popupFinish -= continuePlaying;
        enableButtons(true);
        if (isGameCompleted)
        {
            uiCardGame.adviceFinishGame();
        }
    }

    void resetCards()
    {
        cardsList[firstIndex].GetComponent<cardBehaviour>().resetRotation();
        cardsList[secondIndex].GetComponent<cardBehaviour>().resetRotation();

        // -1 only marks that no pair is pending; activeCardRotation sets both indices again before
        // checkCards reads them.
        firstIndex = -1;
        secondIndex = -1;
            
        enableButtons(true);

        removeLife();
    }

    void removeLife ()
    {
        uiCardGame.removeLife();
    }

    void addLife ()
    {
        uiCardGame.addLife();
    }

    /// <summary>
    /// Builds a random ordering of 0..max-min-1 by drawing from a shrinking list and filling vetor
    /// from the end. For example, with max 4 the first draw takes one of 4 values into vetor[3],
    /// the next one of the 3 remaining into vetor[2], and so on.
    /// </summary>
    int[] getRandomNumbers (int min, int max)
    {
        int[] vetor = new int[max - min];
        List<int> numbers = new List<int>(max - min);

        for (int i = 0; i < vetor.Length; i++)
        {
            numbers.Add(i);
        }

        for (int i = numbers.Count - 1; i >= 0; --i)
        {
            int k = UnityEngine.Random.Range(min, numbers.Count);
            vetor[numbers.Count - 1] = numbers[k];
            numbers.RemoveAt(k);
        }
        return vetor;
    }
}
