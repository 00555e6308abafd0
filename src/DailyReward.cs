/*
 * Runs the daily reward popup. Shortly after Start, init reads the saved day count and last-claim
 * date, ticks past days, and either resets the streak or offers today's gift. Touching today's
 * gift opens a small box, or a big one on day five, whose contents are generated once and kept in
 * the save until collected. nextElement hands each step to DailyRewardGiftStatic, which calls
 * elementsCaught to tick the day, store the count and date, and hide the popup. hideFinish then
 * calls rewardFinish.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour {
	public GameObject[] gifts;
	public GameObject smallBoxAnim;
	public GameObject bigBoxAnim;
	public GameObject elementBox;
	public GameObject background;
	public bool launchDailyReward = false;
	public ParametersDataGame data;
	public Action rewardFinish;

	private DateTime dateCurrent;
	private SGamePackageSave saveManager;
	private int countDays;
	private bool isDailyActive = false;
	private bool isSmallBox = true;

	void Start () {

		Invoke ("init", 0.05f);

	}

	public void init(){
		saveManager = SGamePackageSave.GetInstance();
		dateCurrent = DateTime.Today;
		// countDays is today's 1-based day number, so a saved count of 2 means day 3, shown by
		// gifts[2].
		countDays = saveManager.m_DailyRewardCount+1;
		checkGiftRewarded();
		checkAndLaunchDailyReward();
		setDayToGift();
	}

	private void setDayToGift(){

		for (int i = 0; i < gifts.Length; i++) {
			Text _text = gifts [i].GetComponent<DailyRewardGift> ().dayText;
			// Appends " 1", " 2" and so on to whatever text each label already holds.
			_text.text += " "+ (i+1).ToString (); 
		}
	}
	
	private void checkAndLaunchDailyReward(){
		if(!saveManager.m_DailyRewardDone){
			GetComponent<UIScaleTween> ().PlayTween ();
		}
	}

	private void applyGift(){
		// Day five or later uses the big box and sets countDays to 0. elementsCaught then stores
		// 0, so the next claim is day 1 again.
		if(countDays >= 5){
			isSmallBox = false;
			countDays = 0;
		}

		background.SetActive(true);

		BoxGift _gift = new BoxGift ();
		if (isSmallBox) {

			BoxGift.smallBox _smallBox;
			// A saved box with no coins counts as not yet generated. A new box is saved
			// immediately, so reopening the popup shows the same contents until
			// resetDailyRewardBoxes runs.
			if (saveManager.m_TemporalDailyRewardSmallBox.coins <= 0) {
				_smallBox = _gift.getSmallBox (ref data);
				saveManager.m_TemporalDailyRewardSmallBox = _smallBox;
				SSaveLoad.save ();

			} else {
				_smallBox = saveManager.m_TemporalDailyRewardSmallBox;
			}

			smallBoxAnim.SetActive (true);
			smallBoxAnim.GetComponent<UIPositionTween> ().PlayTween (false);
		
		} else {

			BoxGift.smallBoxDay5 _smallBoxDay5;
			if (saveManager.m_TemporalDailyRewardSmallBoxDay5.coins <= 0) {
				_smallBoxDay5 = _gift.getSmallBoxDay5 (ref data);
				saveManager.m_TemporalDailyRewardSmallBoxDay5 = _smallBoxDay5;
				SSaveLoad.save ();

			} else {
				_smallBoxDay5 = saveManager.m_TemporalDailyRewardSmallBoxDay5;
			}

			bigBoxAnim.SetActive (true);
			bigBoxAnim.GetComponent<UIPositionTween> ().PlayTween (false);
		}
	}

	public void nextElement(){

		if (isSmallBox) {
			smallBoxAnim.SetActive (false);
		} else {
			bigBoxAnim.SetActive (false);
		}

		if (!elementBox.activeSelf) {
			elementBox.SetActive (true);
		}

		// Data is passed on every step because DailyRewardGiftStatic reads it when showing
		// contents.
		elementBox.GetComponent<DailyRewardGiftStatic> ().setData (ref data);
		elementBox.GetComponent<DailyRewardGiftStatic> ().nextElement ();
	}

	public void elementsCaught(){

		elementBox.SetActive (false);

		background.SetActive (false);

		isDailyActive = false;

		// A countDays of 0 (after a day-five box) gets no tick here.
		if (countDays > 0) {
			gifts [countDays - 1].GetComponent<DailyRewardGift> ().enableTick (true);
		}
		saveManager.resetDailyRewardBoxes ();
		saveManager.m_DailyRewardCount = countDays;
		saveManager.m_DailyRewardDone = true;

		// Today's date is saved as sortable text, which checkGiftRewarded parses in any culture.
		saveManager.m_TimeDailyReward = dateCurrent.ToString ("s");
		SSaveLoad.save ();

		Invoke ("hideDailyReward", 1.5f);
	}

	private void checkGiftRewarded(){

		markGift ();
		isDailyActive = true;
		DateTime startday = DateTime.Parse(SGamePackageSave.GetInstance().m_TimeDailyReward);
		TimeSpan daysFromStart = DateTime.Now.Subtract(startday);

		// Whole days are counted from the saved midnight of the last claim. At 10:00 the next day,
		// 1 day 10 hours gives Days = 1 and the gift is offered. Two or more days reset the streak
		// to day 1, and the same day gives 0, which offers nothing once claimed.
		if(daysFromStart.Days > 1){
			countDays = 1;
			saveManager.m_DailyRewardDone = false;
			SGamePackageSave.GetInstance().m_DailyRewardCount = 0;
			resetGiftRewarded();
			SSaveLoad.save ();

		}else if(daysFromStart.Days == 1 || !saveManager.m_DailyRewardDone){
				// A new day, or today's reward not yet collected: it is offered and today's gift shakes.
				saveManager.m_DailyRewardDone = false;

			activeCurrentGift();
		}
	}

	private void markGift(){
		// Days before today get a tick and stay enabled.
		for(int i = 0; i < countDays-1; i++){
			gifts[i].GetComponent<DailyRewardGift>().enableTick(true);
			gifts[i].GetComponent<DailyRewardGift>().enableGift(true);
		}
	}

	private void activeCurrentGift(){
		// countDays must be between 1 and gifts.Length here.
		gifts[countDays-1].GetComponent<DailyRewardGift>().activeShake();
		gifts[countDays-1].GetComponent<DailyRewardGift>().enableGift(true);
	}

	private void resetGiftRewarded(){
		for(int i=0;i<gifts.Length;i++){
			gifts[i].GetComponent<DailyRewardGift>().enableTick(false);
			// After a reset, only the day-1 gift stays enabled.
			if(i != 0){
				gifts[i].GetComponent<DailyRewardGift>().enableGift(false);
			}else{
				gifts[i].GetComponent<DailyRewardGift>().enableGift(true);
			}
			
		}
	}

	public void touchGift(int index){
		// Only today's gift, while still enabled and before elementsCaught clears isDailyActive,
		// opens a box; touches on any other gift do nothing.
		if(index  == countDays-1 && isDailyActive && gifts[index].GetComponent<DailyRewardGift>().isGiftActive()){
			gifts[countDays-1].GetComponent<DailyRewardGift>().deActiveShake();
			applyGift ();
		}
	}

	public void hideDailyReward(){
		GetComponent<UIPositionTween> ().PlayTween (false);
	}

	public void hideFinish(){
		// rewardFinish must be assigned before this runs.
		rewardFinish ();
	}
}
