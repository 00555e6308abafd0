/*
 * Drives the food market screen: a main panel plus six category panels, only one active at a time,
 * a coin and gem readout, and purchases that spend coins and add food to the saved inventory. When
 * coins fall short it opens a single popup that can send the player to the gems scene, recording
 * ST_MARKET so that scene can return here. Start opens a timed analytics event that OnDestroy
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MarketCtrl : MonoBehaviour {



	/// <summary>
	/// Catalogue that checkEnoughCoins searches by item id.
	/// </summary>
	public FoodDataItem data;

	public Text Coins;
	public Text Gems;
	public GameObject LeftArrow;

	public GameObject MarketPanel;
	public GameObject FruitPanel;
	public GameObject CakePanel;
	public GameObject MeatPanel;
	public GameObject FishPanel;
	public GameObject DrinksPanel;
    public GameObject BakeryPanel;

    [Header("POPUP")]
    public GameObject popupNotCoins;

    /// <summary>
    /// Non-null while the not-enough-coins popup exists, so only one is open at a time.
    /// </summary>
    private GameObject currentPopupNotCoins;
	/// <summary>
	/// Index into Panels of the panel now shown; 0 is the main market panel.
	/// </summary>
	private int currentIndex;
	private GameObject[] Panels;

	void Start () {
		LeftArrow.SetActive (false);
		MarketPanel.SetActive (true);
		FruitPanel.SetActive (false);
		CakePanel.SetActive (false);
		MeatPanel.SetActive (false);
		FishPanel.SetActive (false);
		DrinksPanel.SetActive (false);
        BakeryPanel.SetActive(false);
		// The category buttons and ArrowLeft switch panels by these indices, so the order must
		// match them.
		Panels = new GameObject[7];
		Panels [0] = MarketPanel;
		Panels [1] = FruitPanel;
		Panels [2] = CakePanel;
		Panels [3] = MeatPanel;
		Panels [4] = FishPanel;
		Panels [5] = DrinksPanel;
        Panels[6] = BakeryPanel;
		currentIndex = 0;
		UpdateMoney ();

		// Paired with endEvent in OnDestroy so the event spans the scene's lifetime.
		SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_MARKETCOMIDA);
	}

	/// <summary>
	/// Reads the saved totals on every call; call it after anything changes coins or gems.
	/// </summary>
	public void UpdateMoney()
	{
		Coins.text = SGamePackageSave.GetInstance ().m_Coins.ToString();
		Gems.text = SGamePackageSave.GetInstance ().m_Gems.ToString();
	}

	/// <summary>
	/// Buys one item. With 120 coins and a price of 50, 50 is deducted, leaving 70, and the food id
	/// is added to the inventory. Otherwise the popup opens, unless one is already open. Nothing is
	/// saved here; saving happens in Close and GotoGemsMarket.
	/// </summary>
	public void checkEnoughCoins(int uid)
	{
        FoodDataItem.FoodItem itemData = data.GetMarketItemById(uid);

		if (SGamePackageSave.GetInstance ().m_Coins >= itemData.coins)
		{
			SGamePackageSave.GetInstance ().m_Coins -= itemData.coins;
			SGamePackageSave.GetInstance ().m_inventory.addFood(uid);
			UpdateMoney ();
		}
        else
        {
            if (currentPopupNotCoins != null)
                return;

            currentPopupNotCoins = Instantiate(popupNotCoins, this.transform);
            // Both handlers are removed again before the popup is destroyed, in acceptMarketGems
            // and closePopupNotCoins.
            currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy += acceptMarketGems;
            currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy += closePopupNotCoins;

            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);
        }
	}

    /// <summary>
    /// Accepting leaves for the gems scene with GotoGems set to false.
    /// </summary>
    void acceptMarketGems()
    {
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy -= acceptMarketGems;
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupNotCoins;
        Destroy(currentPopupNotCoins);
        GotoGemsMarket(false);
    }

    void closePopupNotCoins()
    {
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy -= acceptMarketGems;
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupNotCoins;
        Destroy(currentPopupNotCoins);
    }

	/// <summary>
	/// Each category button hides the current panel first, then shows its own by index and reveals
	/// the arrow leading back.
	/// </summary>
	public void FruitButton()
	{
		Panels [currentIndex].SetActive (false);
		currentIndex = 1;
		Panels [currentIndex].SetActive (true);
		LeftArrow.SetActive (true);
		
		SSoundManager.GetInstance().playSoundFX(TypeSound.TP_OPEN_POPUP);
    }

	public void CakeButton()
	{
		Panels [currentIndex].SetActive (false);
		currentIndex = 2;
		Panels [currentIndex].SetActive (true);
		LeftArrow.SetActive (true);
        
		SSoundManager.GetInstance().playSoundFX(TypeSound.TP_OPEN_POPUP);
    }

	public void MeatButton()
	{
		Panels [currentIndex].SetActive (false);
		currentIndex = 3;
		Panels [currentIndex].SetActive (true);
		LeftArrow.SetActive (true);
        
		SSoundManager.GetInstance().playSoundFX(TypeSound.TP_OPEN_POPUP);
    }

	public void FishButton()
	{
		Panels [currentIndex].SetActive (false);
		currentIndex = 4;
		Panels [currentIndex].SetActive (true);
		LeftArrow.SetActive (true);
        
		SSoundManager.GetInstance().playSoundFX(TypeSound.TP_OPEN_POPUP);
    }

	public void DrinksButton()
	{
		Panels [currentIndex].SetActive (false);
		currentIndex = 5;
		Panels [currentIndex].SetActive (true);
		LeftArrow.SetActive (true);
        
		SSoundManager.GetInstance().playSoundFX(TypeSound.TP_OPEN_POPUP);
    }

	public void BakeryButton()
	{
		Panels [currentIndex].SetActive (false);
		currentIndex = 6;
		Panels [currentIndex].SetActive (true);
		LeftArrow.SetActive (true);
        
		SSoundManager.GetInstance().playSoundFX(TypeSound.TP_OPEN_POPUP);
    }

	public void ArrowLeft()
	{
		// Always returns to the main panel rather than stepping back one index; when already
		// there, nothing happens, not even the sound.
		if (currentIndex > 0) {
			Panels [currentIndex].SetActive (false);
			currentIndex = 0;
			Panels [currentIndex].SetActive (true);
			if (currentIndex == 0)
				LeftArrow.SetActive (false);

			SSoundManager.GetInstance().playSoundFX(TypeSound.TP_CLOSE_POPUP);
		}
	}

	private void OnDestroy()
	{
		SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_MARKETCOMIDA);
	}

	public void Close()
	{
		// Saving comes first because loading another scene destroys this object.
		SSaveLoad.save ();
		SceneManager.LoadScene ("Assets/Scenes/Main.unity");
	}

	public void GotoGemsMarket(bool isGems)
	{
		SSaveLoad.save ();
		// MarketGems.Close reads fromScene to load this market scene again; GotoGems carries
		// isGems for the gems scene to read.
		SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_MARKET;
		SPermanetVariables.GotoGems = isGems;
		SceneManager.LoadScene ("Assets/Scenes/UIGems.unity");
	}

	//Detecting when is pushed back button and exit to menu
	void Update ()
	{
		// In Unity, Escape also reports the Android back button.
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
			this.Close ();	
		}
	}
}
