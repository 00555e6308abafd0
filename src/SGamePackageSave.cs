/*
 * Holds the whole saved game state in one serializable object: currency, daily reward timers,
 * episode purchases, level, the pet's need meters, clothing and inventories. GetInstance hands out
 * one shared static instance and creates it with starting values on first use; setSave replaces
 * it. Screens read and change its fields directly, and UIEpisodes and UIInfo then call
 * SSaveLoad.save. The meters are public int fields wrapped by properties whose setters clamp to
 * 0..100, so only writes through the properties are bounded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class SGamePackageSave
{
	public bool m_IsGameBought;
    public int m_Language;

    //Monedas y gemas
    public int m_Coins;
    public int m_Gems;

    //variable de reward diaria
    public int m_DailyRewardCount;
    public bool m_DailyRewardDone;
    public BoxGift.smallBox m_TemporalDailyRewardSmallBox;
    public BoxGift.smallBoxDay5 m_TemporalDailyRewardSmallBoxDay5;
    public BoxGift.bigBox m_TemporalGiftMarket;
    public BoxGift.specialBox m_TemporalGiftLevelUp;
    public String m_TimeDailyReward;

    //variable de daily gems
    public String m_TimeCardGame;
    public bool m_CardGameDone;

    //variables de youtube (medias)
    public int m_TotalEpisodes = 5;
    public bool m_HasYoutubeUnlimitedEpisodes;	
	/// <summary>
	/// Holds "es", "en", "pt" or "jp" once chosen; "none" means unset, and UIInfo then falls back
	/// to the system language.
	/// </summary>
	public String m_VideoYoutubeLanguage;
	public List<String> m_VideoYoutubeSaw;
	public bool m_TVShowed;

    //variables de welcome pack
    public bool m_IsWelcomeItemBought;
    public String m_TimeWelcomeItemBought;
    public int m_CurrentItemOffer;
    public String m_TimeOfferBought;

    //variable de nivel
    public uint m_Level;
    public uint m_LevelPoints;
    public UInt32 m_RemainStarts;

    public bool m_IsMicrophoneShow;

    //variables de control de gameIA
	public int _sleep;
	public int m_sleep
	{
		get {
			return this._sleep;
		}
		set {
			// Clamped to 0..100, so adding 30 to 90 stores 100 and subtracting 20 from 10 stores
			// 0.
			this._sleep = Mathf.Clamp(value, 0, 100);
		}
	}
	public int _hygiene;
	public int m_hygiene
	{
		get {
			return this._hygiene;
		}
		set {
			this._hygiene = Mathf.Clamp (value, 0, 100);
		}
	}
	public int _hungry;
	public int m_hungry
	{
		get {
			return this._hungry;
		}
		set {
			this._hungry = Mathf.Clamp (value, 0, 100);
		}
	}
	public int _happiness;
	public int m_happiness
	{
		get {
			return this._happiness;
		}
		set {
			this._happiness = Mathf.Clamp (value, 0, 100);
		}
	}
	public bool m_sick;
	public int _activity;
	public int m_activity
	{
		get {
			return this._activity;
		}
		set {
			this._activity = Mathf.Clamp (value, 0, 100);
		}
	}
	public int _health;
	public int m_health
	{
		get {
			return this._health;
		}
		set {
			this._health = Mathf.Clamp (value, 0, 100);
		}
	}
	public int _cleanness;
	public int m_cleanness
	{
		get {
			return this._cleanness;
		}
		set {
			this._cleanness = Mathf.Clamp (value, 0, 100);
		}
	}
	public int _humor;
	public int m_humor
	{
		get {
			return this._humor;
		}
		set {
			this._humor = Mathf.Clamp (value, 0, 100);
		}
	}
	public int _disguise;
	public int m_disguise
	{
		get {
			return this._disguise;
		}
		set {
			// Unlike the other meters, this setter stores the value unclamped; the constructor and
			// resetTutorial both use -1.
			this._disguise = value;
		}
	}
	public int Shirt;
	public int Cap;
	public int Pant;
	public bool isGiftBought;

	public InventoryData m_inventory;
    public InventoryDecorationData m_inventoryDecoration;

    public bool needShowNewClothnotification;
    public int lastRoomLoaded;
	public bool NeedPlayTutorial;
    public bool NeedPlayDecorationTutorial;

    public bool m_WantGooglePlayGamesEnable = true;

    public int m_timeConnection;
	public string m_lastDateConnection;
	public int m_dateWillGetSick;
    public int m_totalTimeConnection;
	public string m_DateLastFirebaseEvents;

	public string m_lastDateHighHygiene;
	public string m_lastDateLowHygiene;
	public string m_lastDateHighHappiness;
	public string m_lastDateLowHappiness;


	// Use this for initialization
	public SGamePackageSave (){
		this.m_inventory = new InventoryData ();
        this.m_inventoryDecoration = new InventoryDecorationData();

        this.isGiftBought = false;
		this.m_IsGameBought = false;
        this.m_Language = 0;
        this.m_Coins = 200;
		this.m_Gems = 50;

        //variable de reward diaria
        this.m_DailyRewardCount = 0;
        this.m_DailyRewardDone = false;
        this.m_TimeDailyReward = System.DateTime.Today.ToString();

        //variable de daily gems
        this.m_TimeCardGame = System.DateTime.MinValue.ToString();
        
        //variables de welcome pack
        this.m_TimeWelcomeItemBought = String.Empty;
        this.m_TimeOfferBought = String.Empty;

        //variable de nivel
        this.m_Level = 0;
        this.m_LevelPoints = 0;

        this.m_sleep = 80;
		this.m_hygiene = 80;
        this.m_hungry = 80;
        this.m_happiness = 80;
        this.m_sick = false;
        this.m_activity = 50;
        this.m_health = 50;
        this.m_cleanness = 50;
        this.m_humor = 50;
        this.m_disguise = -1;
		Shirt = -1;
		Cap = -1;
        Pant = -1;
		
		// Must come after the new InventoryData above, because it adds the starting food to that
		// object.
		this.m_inventory.addFood (36);

		this.m_timeConnection = 0;
		this.m_lastDateConnection = String.Empty;
		this.m_dateWillGetSick = 0;
        this.m_totalTimeConnection = 0;
		this.m_DateLastFirebaseEvents = String.Empty;

		this.m_lastDateHighHygiene = String.Empty;
		this.m_lastDateLowHygiene = String.Empty;
		this.m_lastDateHighHappiness = String.Empty;
		this.m_lastDateLowHappiness = String.Empty;

		this.NeedPlayTutorial = true;
        this.NeedPlayDecorationTutorial = true;
        this.needShowNewClothnotification = true;

		this.m_VideoYoutubeLanguage = "none";
		this.m_VideoYoutubeSaw = new List<String>();
	}

	private static SGamePackageSave current = null;

	/// <summary>
	/// Instance method that writes the static shared instance, so it can be called on any instance;
	/// later GetInstance calls return save.
	/// </summary>
	public void setSave(SGamePackageSave save ) {
		current = save;
	}

	/// <summary>
	/// Creates a default-valued instance only while none is set; a later setSave replaces it.
	/// </summary>
	public static SGamePackageSave GetInstance(){
		if (current == null) {
			current = new SGamePackageSave ();
		}
		return current;
	}

    //resetea los valores temporales de las cajas de premios
    public void resetDailyRewardBoxes()
    {
        // Clears only the coins of the two daily box values; the market and level-up boxes are
        // left untouched.
        this.m_TemporalDailyRewardSmallBox.coins = 0;
        this.m_TemporalDailyRewardSmallBoxDay5.coins = 0;
    }

	//resetea todo a cero
	public void resetTutorial(){
		// Replaces the food inventory with a new InventoryData but, unlike the constructor, does
		// not call addFood afterwards. Episodes, language, daily reward state, decoration
		// inventory and tutorial flags keep their values.
		m_inventory = new InventoryData ();

        this.m_Level = 0;
        this.m_LevelPoints = 0;
        this.m_RemainStarts = 0;

        m_disguise = -1;
		Shirt = -1;
		Cap = -1;
		Pant = -1;

		m_Coins = 200;
		m_Gems = 50;
		m_sleep = 80;
		m_hygiene = 80;
		m_hungry = 80;
		m_happiness = 80;
		m_sick = false;
		m_activity = 50;
		m_health = 50;
		m_cleanness = 50;
		m_humor = 50;
	}
}
