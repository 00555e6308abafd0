/*
 * Boot sequence. Awake caps the frame rate, and Start shows the microphone dialog. Only when the
 * dialog raises microphoneFinish does init load the save, create the managers, start Firebase and
 * schedule a notification. Loading completes through SSaveLoad.loadFinish, which pushes the main
 * menu scene, after a three-second delay when launchLoading is set.
 */
using UnityEngine;

public class Intro : MonoBehaviour 
{
    /**
     * Load user data and set gameplay variables.
     */
    public SoundsData dataSounds;

    public bool launchLoading = false;

    public UIMicrophoneIntro microphone;

    void Awake ()
	{
        // vSync is turned off because Unity ignores targetFrameRate while vSyncCount is non-zero;
        // the app then runs at 25 frames per second.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 25;
	}

	void Start () 
	{
        checkMicrophone();
	}
    
	/**
     * Init various managers for app (ads and notifications).
     */
	void init ()
    {
        // Unsubscribing first means a second microphoneFinish event cannot run init again.
        microphone.microphoneFinish -= init;
        microphone.gameObject.SetActive(false);
        loadGame();
        initManagers();
        initializeFirebase();
        launchNotification();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void initManagers ()
    {
        SAdsManager.GetInstance();

        iTween.Init(gameObject);
        
        SScenesManager.GetInstance();
        SSoundManager.GetInstance().setDataSounds(dataSounds);
        SInvokeManager.GetInstance();
        SFirebaseEvents.GetInstance();
    }

    /**
     * Init firebase.
     */
	private void initializeFirebase()
    {
		Firebase.FirebaseApp.Create();
    }

    void checkMicrophone () {
        microphone.gameObject.SetActive(true);
        microphone.microphoneFinish += init;
        microphone.showMicrophoneDialog();
    }

    /**
     * Load save file.
     */
	void loadGame()
    {
        // The handler is subscribed before load is called, so even a load that finishes at once
        // still reaches SetMainMenu.
        SSaveLoad.loadFinish += SetMainMenu;
        SSaveLoad.load(true);
	}

	/**
     * Schedule next notification if its necessary.
     */
    void launchNotification()
    {
        SLocalNotification.GetInstance().launchNotification();
    }

	void SetMainMenu()
    {
        Debug.Log("SetMainMenu");
        SSaveLoad.loadFinish -= SetMainMenu;
        if (launchLoading)
        {
            Invoke("launchMainMenu", 3f);
        } else
        {
            launchMainMenu();
        }
    }

	void launchMainMenu()
    {
        Debug.Log("launchMainMenu");
        SScenesManager.GetInstance().PushScene(SceneNames.SN_MAIN);
    }
}
