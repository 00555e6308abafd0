/*
 * Shows one entry in the gems shop. Tapping it asks the scene's MarketGemsPanelCtrl to open a
 * popup for its Item. The gift box's buy button is enabled only when the player has enough gems,
 * and a discount label is filled in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static ParametersDataGame;

public class MarketGemsElementCtrl : MonoBehaviour {

	public Image Icon;
	public Text Name;
	public Text Description;
	public Text Price;
	public Image iconGemCoin;
	public Button Buy;
	public GameObject	iconButton;
	public Text			discount;

	[HideInInspector]
	public MarketGemsPanelCtrl.MarketElement	Item;

	/// <summary>
	/// Found by type in Start, or on first tap in selectElement.
	/// </summary>
	private MarketGemsPanelCtrl parentGems;

	// Use this for initialization
	void Start () {
		parentGems = FindObjectOfType<MarketGemsPanelCtrl> ();
		SetBuyInteractable ();
	}

	public void SetBuyInteractable()
	{
		// The gift box price is stored as text in priceReal; with 30 gems and a price of "25" the
		// button is enabled. Other items hide iconButton if it is set.
		if (Item == MarketGemsPanelCtrl.MarketElement.ME_GIFTBOX) 
		{
			List<MarketGemsItem> gemsAux = parentGems.data.gems;
			MarketGemsItem data = gemsAux.Find (itemList => itemList.type == Item);
			if (SGamePackageSave.GetInstance ().m_Gems >= int.Parse (data.priceReal))
				Buy.interactable = true;
			else
				Buy.interactable = false;
		} else if (iconButton != null)
			iconButton.SetActive (false);
	}

	public void selectElement ()
	{
		if (parentGems == null)
			parentGems = FindObjectOfType<MarketGemsPanelCtrl> ();

		if (parentGems != null)
			parentGems.showPopup (Item);
	}

	/// <summary>
	/// Replaces "X" in the translated template with the number; zero leaves the label as it was.
	/// </summary>
	public void setDiscount(int _discount)
	{
		Translation _translation = Translation.GetInstance ();
		string dis = _translation.getString ("7d4e729de02b3252");

		if (_discount != 0)
			discount.text = dis.Replace ("X", _discount.ToString ());
	}
}
