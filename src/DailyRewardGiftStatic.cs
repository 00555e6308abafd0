/*
 * Shows reward contents one at a time in a box panel. Each nextElement variant replays a scale
 * tween and slide sound, advances currentElement, and fills tap2Text and the box sprite from a
 * temporary gift kept in the save. nextElement walks the daily box (coins, then gems, then back to
 * DailyReward). nextElementGiftMarket and nextElementGiftLevelUp skip empty steps and call
 * giftAnimationsFinish after the last. currentElement and currentFoodItem start at 0 and -1 and
 * are only advanced here, and data must be given through setData before clothes are shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardGiftStatic : MonoBehaviour {
	public Text tapText;
	public Text tap2Text;
	public Text dayText;
	public Image boxImage;
	public Sprite coinsSprite;
	public Sprite gemsSprite;
	public Sprite clotheGeneralSprite;
	public GameObject particles;
    private ParametersDataGame data;

    private int currentElement;

	private bool isSmallBox = true;

    /// <summary>
    /// -1 means no food item has been shown yet.
    /// </summary>
    private int currentFoodItem = -1;
	void Awake(){

		// The box kind is chosen once here: the small box if its saved coins are positive,
		// otherwise the day-five box. That box must already be saved when this object first
		// becomes active.
		if (SGamePackageSave.GetInstance ().m_TemporalDailyRewardSmallBox.coins > 0) {
			isSmallBox = true;
		} else {
			isSmallBox = false;
		}
	}
	// Use this for initialization
	void Start () {

		Invoke ("addDayText", 0.1f);
	}

	void addDayText(){
		if (dayText != null) {
			dayText.text += " " + (SGamePackageSave.GetInstance().m_DailyRewardCount + 1).ToString ();
		}
	}

	public void nextElement(){

		GetComponent<UIScaleTween> ().ResetPositions ();
		GetComponent<UIScaleTween> ().PlayTween ();

		SSoundManager.GetInstance ().slideFX ();

		// Step 1 shows coins, step 2 gems, and any later step returns control to
		// DailyReward.elementsCaught.
		currentElement++;

		if (currentElement == 1) {
			int ammount = 0;
			if (isSmallBox) {
				ammount = SGamePackageSave.GetInstance ().m_TemporalDailyRewardSmallBox.coins;
				tap2Text.text = ammount.ToString () + " " + Translation.GetInstance().getString("3525161acc0b40d4");
			} else {
				ammount = SGamePackageSave.GetInstance ().m_TemporalDailyRewardSmallBoxDay5.coins;
				tap2Text.text = ammount.ToString () + " " + Translation.GetInstance().getString("3525161acc0b40d4");
			}
			// The amount is added to the save here, and elementsCaught later writes it to disk.
			SGamePackageSave.GetInstance ().m_Coins += ammount;

		} 
		else if (currentElement == 2){

			boxImage.overrideSprite = gemsSprite;

			int ammount = 0;
			if (isSmallBox) {
				ammount = SGamePackageSave.GetInstance ().m_TemporalDailyRewardSmallBox.gems;
				tap2Text.text = ammount.ToString () + " " + Translation.GetInstance().getString("caedf98bd465914");
			} else {
				ammount = SGamePackageSave.GetInstance ().m_TemporalDailyRewardSmallBoxDay5.gems;
				tap2Text.text = ammount.ToString () + " " + Translation.GetInstance().getString("caedf98bd465914");
			}
			SGamePackageSave.GetInstance ().m_Gems += ammount;
		}
		else {
			transform.parent.GetComponent<DailyReward> ().elementsCaught ();
		}
		particles.SetActive (true);
		particles.GetComponent<ParticlesDailyReward> ().playParticles ();
	}

    public Action giftAnimationsFinish;

    public void nextElementGiftMarket()
    {
        GetComponent<UIScaleTween>().ResetPositions();
        GetComponent<UIScaleTween>().PlayTween();

        SSoundManager.GetInstance().slideFX();

        currentElement++;

        // These are plain ifs, not else-ifs, so a skipped step falls through to the next one in
        // the same call. With 0 coins and 5 gems, the first tap shows the gems, and if nothing is
        // present the call reaches 5 and finishes.
        if (currentElement == 1)
        {
            int ammount = SGamePackageSave.GetInstance().m_TemporalGiftMarket.coins;

            if (ammount > 0)
            {
                tap2Text.text = ammount.ToString() + " " + Translation.GetInstance().getString("3525161acc0b40d4");
                // No coins are added to the save here; only the MarketGems display is reloaded.
                GameObject.FindObjectOfType<MarketGems>().reloadCoins();
            }
            else
            {
                currentElement++;
            }

        }

        if (currentElement == 2)
        {

            boxImage.overrideSprite = gemsSprite;

            int ammount = SGamePackageSave.GetInstance().m_TemporalGiftMarket.gems;
            if (ammount > 0)
            {
                tap2Text.text = ammount.ToString() + " " + Translation.GetInstance().getString("caedf98bd465914");
                GameObject.FindObjectOfType<MarketGems>().reloadGems();
            }
            else
            {
                currentElement++;
            }
        }

        if (currentElement == 3)
        {
            int typeObj = SGamePackageSave.GetInstance().m_TemporalGiftMarket.item1;
            // An item id of -1 means the gift has no such clothing item.
            if (typeObj != -1)
            {
                ClothesData.ClothesItem clothe = data.clothesData.GetClothesItemById(typeObj);
                tap2Text.text = Translation.GetInstance().getString(clothe.name);
                boxImage.overrideSprite = clotheGeneralSprite;
            }
            else
            {
                Debug.Log("uidObj doesn't exist");
                currentElement++;
            }
        }

        if (currentElement == 4)
        {
            int typeObj = SGamePackageSave.GetInstance().m_TemporalGiftMarket.item2;
            if (typeObj != -1)
            {
                ClothesData.ClothesItem clothe = data.clothesData.GetClothesItemById(typeObj);
                tap2Text.text = Translation.GetInstance().getString(clothe.name);
                boxImage.overrideSprite = clotheGeneralSprite;
            }
            else
            {
                Debug.Log("uidObj doesn't exist");
                currentElement++;
            }
        }

        // Finishing returns before the particles play, and giftAnimationsFinish must be assigned.
        if (currentElement > 4)
        {
            giftAnimationsFinish();
            return;
        }

        particles.SetActive(true);
        particles.GetComponent<ParticlesDailyReward>().playParticles();
    }

    public void nextElementGiftLevelUp()
    {
        GetComponent<UIScaleTween>().ResetPositions();
        GetComponent<UIScaleTween>().PlayTween();

        SSoundManager.GetInstance().slideFX();

        currentElement++;

        if (SPermanetVariables.InTutorialMode)
        {
            // In tutorial mode only clothes and food are shown. The first call jumps to 3
            // (itemFree) and any later call to 5 (food), so itemPremium is never shown.
            currentElement = currentElement < 3 ? 3 : 5;
        }

        if (currentElement == 1)
        {
            int ammount = SGamePackageSave.GetInstance().m_TemporalGiftLevelUp.coins;

            if (ammount > 0)
            {
                tap2Text.text = ammount.ToString() + " " + Translation.GetInstance().getString("3525161acc0b40d4");
            }
            else
            {
                currentElement++;
            }
        }

        if (currentElement == 2)
        {

            boxImage.overrideSprite = gemsSprite;

            int ammount = SGamePackageSave.GetInstance().m_TemporalGiftLevelUp.gems;

            if (ammount > 0)
            {
                tap2Text.text = ammount.ToString() + " " + Translation.GetInstance().getString("caedf98bd465914");
            }
            else
            {
                currentElement++;
            }
        }

        if (currentElement == 3)
        {
            int typeObj = SGamePackageSave.GetInstance().m_TemporalGiftLevelUp.itemFree;
			if (typeObj != -1) {
				ClothesData.ClothesItem clothe = data.clothesData.GetClothesItemById (typeObj);
				tap2Text.text = Translation.GetInstance().getString(clothe.name);
				boxImage.overrideSprite = clotheGeneralSprite;
			} else {
				Debug.Log("uidObj doesn't exist");
				currentElement++;
			}
		}

        if (currentElement == 4)
        {
            int typeObj = SGamePackageSave.GetInstance().m_TemporalGiftLevelUp.itemPremium;
			if (typeObj != -1) {
				ClothesData.ClothesItem clothe = data.clothesData.GetClothesItemById (typeObj);
				tap2Text.text = Translation.GetInstance().getString(clothe.name);
				boxImage.overrideSprite = clotheGeneralSprite;
			} else {
                Debug.Log("uidObj doesn't exist");
				currentElement++;
			}
		}

		// Each call from step 5 on shows the next food item until the list runs out. With two
		// items, currentFoodItem goes -1 to 0, then 0 to 1, and the third call finishes.
		if (currentElement >= 5) {
			//Comprobar si quedan alimentos por dar
			List<FoodDataItem.FoodItem> items = SGamePackageSave.GetInstance ().m_TemporalGiftLevelUp.food;
			if (items.Count > 0 && (items.Count-1) > currentFoodItem ) {
				currentFoodItem++;

                FoodDataItem.FoodItem iteam = items[currentFoodItem];
				tap2Text.text = Translation.GetInstance().getString(iteam.name);
            
                RectTransform _rt = boxImage.GetComponent<RectTransform>();
                // The box is resized to 300 by 300 for food icons and keeps that size afterwards.
                _rt.sizeDelta = new Vector2(300, 300);


                boxImage.overrideSprite = iteam.icon;


			} else {
                giftAnimationsFinish();
                return;
			}
		}
		particles.SetActive (true);
		particles.GetComponent<ParticlesDailyReward> ().playParticles ();
	}

	public void setData(ref ParametersDataGame _data ){
		data = _data;
	}
}
