/*
 * Runs the gems and coins shop scene: it shows the saved totals, preloads a rewarded video and
 * sets the video-launched flag. It refreshes each label with a sound after a purchase. On close or
 * Escape it saves and returns to the scene recorded in SPermanetVariables.fromScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MarketGems : MonoBehaviour {

	public Text Coins;
   	public Text Gems;
    /// <summary>
    /// Cached in Start; the reload methods rely on it.
    /// </summary>
    private SGamePackageSave manager;
    // Use this for initialization
    void Start () {
        manager = SGamePackageSave.GetInstance();

        Coins.text = manager.m_Coins.ToString();
        Gems.text = manager.m_Gems.ToString();

        SAdsManager.GetInstance().LoadVideoReward();

        SPermanetVariables.isVideoRewardLauncherd = true;

	    SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_SHOP);
    }

    public void reloadCoins()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_COINS);
        Coins.text = manager.m_Coins.ToString();
    }

    public void reloadGems()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_GEMS);
        Gems.text = manager.m_Gems.ToString();
    }

	/// <summary>
	/// Coming from the food market, fromScene is ST_MARKET, so UIMarket loads. fromScene is reset
	/// to ST_MAIN so a later visit without an origin goes to Main.
	/// </summary>
	public void Close()
	{
		SSaveLoad.save ();
		if (SPermanetVariables.fromScene == SPermanetVariables.SceneType.ST_CLOTHES)
		{
			SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_MAIN;
			SceneManager.LoadScene ("Assets/Scenes/Clothes.unity");
		}
		else if (SPermanetVariables.fromScene == SPermanetVariables.SceneType.ST_MARKET)
		{
			SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_MAIN;
			SceneManager.LoadScene ("Assets/Scenes/UIMarket.unity");
		}
		else
			SceneManager.LoadScene ("Assets/Scenes/Main.unity");
	}

	private void OnDestroy()
	{
	    SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_SHOP);
	}

	//Detecting when is pushed back button and exit
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
			this.Close ();	
		}
	}
}
