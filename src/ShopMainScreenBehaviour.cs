/*
 * Adds coins or gems to the save and plays a fly-in animation sized by the amount. setCoins and
 * setGems pick one of three managerCoinsGems animators in elementsList, which call
 * activeCoinGemPanel as icons land, forwarding the last amount to the matching CoinsGemsPanel. A
 * zero or negative amount skips the animation and goes to removeCoinsGemsPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopMainScreenBehaviour : MonoBehaviour {

	public GameObject coinsPanel;
	public GameObject gemsPanel;

	public GameObject[] elementsList;

	/// <summary>
	/// Holds the last amount given to either setCoins or setGems and is read later by the
	/// callbacks, so a second call before landing replaces it.
	/// </summary>
	private int ammount;

	[System.Serializable]
	public enum typeElement{ TE_COINS,TE_GEMS };
	// Use this for initialization
	void Start () {
	}

	private void prueba(){

		setGems (100);	
	}

	public void setCoins( int _ammount ){

		SGamePackageSave.GetInstance ().m_Coins+= _ammount;
		ammount = _ammount;

		if (_ammount > 0) {

			int selectAnim = -1;

			// Amounts 1–10 pick animation 0, 11–50 pick 1, and above 50 pick 2, so 30 uses
			// elementsList[1]. elementsList needs at least three entries.
			if (_ammount < 11) {
				
				selectAnim = 0;
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ANIMCOINS, false);
			} else if (_ammount >= 11 && _ammount <= 50) {
				selectAnim = 1;
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ANIMCOINS2, false);
			} else if (_ammount > 50) {
				selectAnim = 2;
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ANIMCOINS3, false);
			}

			elementsList [selectAnim].SetActive (true);
			elementsList [selectAnim].GetComponent<managerCoinsGems> ().setCoinsGems (gameObject, typeElement.TE_COINS);
		} else {
			// For setCoins(-20), the save drops by 20 and the coins panel receives -20.
			removeCoinsGemsPanel (typeElement.TE_COINS);
		}
	}

	public void setGems( int _ammount ){

		SGamePackageSave.GetInstance ().m_Gems+= _ammount;
		ammount = _ammount;

		if (_ammount > 0) {

			int selectAnim = -1;

			if (_ammount < 11) {
				
				selectAnim = 0;
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ANIMGEMS, false);
			} else if (_ammount >= 11 && _ammount <= 50) {
				selectAnim = 1;
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ANIMGEMS2, false);
            } else if (_ammount > 50) {
				selectAnim = 2;
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ANIMGEMS3, false);
            }

			elementsList [selectAnim].SetActive (true);
			elementsList [selectAnim].GetComponent<managerCoinsGems> ().setCoinsGems (gameObject, typeElement.TE_GEMS);
		} else {
			removeCoinsGemsPanel (typeElement.TE_GEMS);
		}
	}

	/// <summary>
	/// managerCoinsGems calls this once for each icon that lands, so the panel receives the amount
	/// once per icon.
	/// </summary>
	public void activeCoinGemPanel( typeElement type ){

		if (type == typeElement.TE_COINS) {
			coinsPanel.GetComponent<CoinsGemsPanel> ().setCoinsGems (ammount);
		} else if (type == typeElement.TE_GEMS) {
			gemsPanel.GetComponent<CoinsGemsPanel> ().setCoinsGems (ammount);
		}
	}

	private void removeCoinsGemsPanel( typeElement type ){

		if (type == typeElement.TE_COINS) {
			coinsPanel.GetComponent<CoinsGemsPanel> ().removeCoinsGems (ammount);
		} else if (type == typeElement.TE_GEMS) {
			gemsPanel.GetComponent<CoinsGemsPanel> ().removeCoinsGems (ammount);
		}
	}
}
