/*
 * Opens a market gift or a special gift. Both entry points play the big-gift sound and replace the
 * animation with the static box. They then hand the stored ParametersDataGame to the box before it
 * shows the matching reward.
 */
using UnityEngine;

public class GiftBoxMarket : MonoBehaviour {
	public GameObject giftAnimation;
	public GameObject giftStatic;
	ParametersDataGame data;


	void Start () {

	}


	/// <summary>
	/// If this is not called first, the field passed on is still null.
	/// </summary>
	public void setData(ref ParametersDataGame Data){
		data = Data;
	}
	public void nextElement()
	{
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ABRIR_REGALO_GRANDE,false);
		giftAnimation.SetActive (false);
		giftStatic.SetActive (true);
		giftStatic.GetComponent<DailyRewardGiftStatic> ().setData (ref  data);
		giftStatic.GetComponent<DailyRewardGiftStatic> ().nextElementGiftMarket();
	}
	public void nextElementGiftSpecial()
	{
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ABRIR_REGALO_GRANDE,false);
		giftAnimation.SetActive (false);
		giftStatic.SetActive (true);
		giftStatic.GetComponent<DailyRewardGiftStatic> ().setData (ref  data);
		giftStatic.GetComponent<DailyRewardGiftStatic> ().nextElementGiftLevelUp();
	}
}
