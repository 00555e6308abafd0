// TV episodes: episodes bought with gems, played through the video stand-ins, and the screen's
// controls, language choice and error paths.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using YoutubeLight;

/// <summary>
/// Each test gets a new instance (xUnit's rule), so these references always point into the scene
/// that the latest BuildTv call built. A second BuildTv call in the same test replaces them with
/// the new scene's objects.
/// </summary>
public class EpisodesTests : GameTest
{
    private UIScreenVideo m_Screen;
    private UIEpisodes m_Episodes;
    private VideoYoutube m_Video;
    private UIVideoYoutube m_Controls;
    private UIInfo m_Info;

    public EpisodesTests()
    {
        // Every test starts online. The offline tests overwrite this value before they call
        // BuildTv, because the screen reads reachability when Play is pressed.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The happiness test steps exactly this many seconds to let one clip run to its end. Its
        // asserts after that step expect the video to be closed and the episode list back.
        VideoPlayer.DefaultLength = 3f;
    }

    /// <summary>
    /// Makes an active child named name and returns the added component, so it can be assigned
    /// straight to an inspector field.
    /// </summary>
    private static T UI<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Builds the shape each episode pack field is given: a Button with a child Text named Price.
    /// </summary>
    private static GameObject BuyButton(Transform parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Button>();
        UI<Text>(go.transform, "Price");
        return go;
    }

    /// <summary>The TV scene as the code reaches it: the episode list, info, popups and the player.</summary>
    private void BuildTv()
    {
        m_Screen = Make<UIScreenVideo>("ScreenVideo");
        Transform root = m_Screen.transform;

        m_Episodes = Make<UIEpisodes>("Episodes", root);
        Transform list = m_Episodes.transform;
        m_Episodes.gemsText = UI<Text>(list, "Gems");
        m_Episodes.totalEpisodes = UI<Text>(list, "Total");
        m_Episodes.threeEpisodes = BuyButton(list, "Three");
        m_Episodes.fiveEpisodes = BuyButton(list, "Five");
        m_Episodes.tenEpisodes = BuyButton(list, "Ten");
        m_Episodes.unlimitedEpisodes = UI<Text>(list, "Unlimited");
        m_Episodes.playButton = UI<Button>(list, "Play");
        m_Episodes.shakeThreeEpisodesBtn = Child(list, "ShakeButton");
        // Only the three-pack gets a click listener. The happiness test clicks it with 30 gems and
        // expects three episodes for exactly those 30.
        m_Episodes.threeEpisodes.GetComponent<Button>().onClick.AddListener(() => m_Episodes.addEpisodes(0));
        m_Episodes.playButton.onClick.AddListener(m_Screen.playVideoYoutube);
        m_Screen.uiEpisodes = m_Episodes.gameObject;
        // Starts hidden, so the unlimited test can tell a purchase by this object becoming active.
        m_Screen.uiEpisodesUnlimited = Child(root, "EpisodesUnlimited", false);

        m_Info = Make<UIInfo>("Info", root);
        // Four flags, indexed by UIInfo.VideoLanguage values. The language test reads the
        // VL_JAPANESE one.
        m_Info.languageList = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            m_Info.languageList[i] = UI<Image>(m_Info.transform, "Flag" + i);
        }
        m_Screen.uiInfo = m_Info.gameObject;
        m_Screen.fadeScreensEpisodes = UI<UIColorTween>(root, "Fade").gameObject;
        m_Screen.fadeCloseScreen = UI<UIColorTween>(root, "FadeClose").gameObject;
        // Both fades start hidden. The Back theory detects that the screen is leaving by
        // fadeCloseScreen turning active.
        m_Screen.fadeScreensEpisodes.SetActive(false);
        m_Screen.fadeCloseScreen.SetActive(false);
        m_Screen.gemsPopup = Make<PopUpMarketGems>("GemsPopup", root).gameObject;
        m_Screen.internetPopup = Make<PopUpMarketGems>("InternetPopup", root).gameObject;

        m_Video = Make<VideoYoutube>("VideoYoutube", root);
        // The resolver, player and audio source sit on the video object itself, and the tests
        // fetch the VideoPlayer back from it with GetComponent.
        m_Video.gameObject.AddComponent<RequestResolver>();
        m_Video.gameObject.AddComponent<VideoPlayer>();
        m_Video.gameObject.AddComponent<AudioSource>();
        m_Video.videoData = Resources.Load<VideoData>("VideoData");

        m_Controls = Make<UIVideoYoutube>("VideoUI", m_Video.transform);
        m_Controls.btnShowUI = Child(m_Controls.transform, "ShowUI");
        m_Controls.btnNextEpi = Child(m_Controls.transform, "Next");
        m_Controls.controls = Child(m_Controls.transform, "Controls");
        // numEpisodes is a Text one level down under a Count object, not a direct child of the
        // controls.
        m_Controls.numEpisodes = UI<Text>(Child(m_Controls.transform, "Count").transform, "Number");
        m_Controls.videoYoutube = m_Video;
        m_Video.uiCanvas = m_Controls.gameObject;

        // The loading panel's back and retry buttons are what the stalled-loading tests watch
        // appear and disappear.
        IntroTips tips = Make<IntroTips>("Loading", m_Video.transform);
        tips.loadingText = UI<Text>(tips.transform, "LoadingText");
        tips.animPocoyo = Child(tips.transform, "Anim");
        tips.animPocoyo.AddComponent<Animator>();
        tips.animPocoyo.AddComponent<Image>();
        tips.animPocoyoColorWheel = UI<UIRotationTween>(tips.transform, "Wheel").gameObject;
        tips.backBtn = Child(tips.transform, "Back");
        tips.retryBtn = Child(tips.transform, "Retry");
        m_Video.background = tips.gameObject;

        NumEpisodesAdvice advice = Make<NumEpisodesAdvice>("Advice", m_Video.transform);
        advice.background = UI<UIColorTween>(advice.transform, "Back").gameObject;
        advice.numEpisodes = UI<UIColorTween>(advice.transform, "Number").gameObject;
        advice.numEpisodes.AddComponent<Text>();
        advice.textEpisodes = UI<UIColorTween>(advice.transform, "Text").gameObject;
        m_Video.adviceNumEpisodes = advice.gameObject;
        m_Screen.videoYoutube = m_Video.gameObject;

        // Only the screen root is switched on here. The objects made with Make beneath it keep
        // their own inactive flag, and Host.Step(2) runs the first two frames.
        Activate(m_Screen);
        Host.Step(2);
    }

    /// <summary>Lets playVideoYoutube's wall-clock start lie the given seconds back, as a real watch would.</summary>
    private void WatchedFor(double seconds)
    {
        // Reflection on a private DateTime field. If the field is renamed, GetField returns null
        // and the next line throws NullReferenceException. For example, WatchedFor(60) moves the
        // stored start 60 seconds earlier than it was.
        FieldInfo start = typeof(UIScreenVideo).GetField("lastHappinessTime", BindingFlags.Instance | BindingFlags.NonPublic);
        start.SetValue(m_Screen, ((DateTime)start.GetValue(m_Screen)).AddSeconds(-seconds));
    }

    [Fact]
    public void BuyThreeEpisodes_PlayOne_HappinessUpAndSaved()
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        // With 30 gems and no episodes, the three-pack click must spend all 30 and Play must go
        // from disabled to enabled.
        save.m_Gems = 30;
        save.m_TotalEpisodes = 0;
        BuildTv();
        Assert.False(m_Episodes.playButton.interactable);

        m_Episodes.threeEpisodes.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, save.m_Gems);
        Assert.Equal("3", m_Episodes.totalEpisodes.text);
        Assert.True(m_Episodes.playButton.interactable);

        m_Episodes.playButton.onClick.Invoke();
        Host.Step(2);
        VideoPlayer player = m_Video.GetComponent<VideoPlayer>();
        Assert.True(player.isPlaying);
        Assert.StartsWith(RequestResolver.BaseUrl, player.url);
        Assert.EndsWith("_360.mp4", player.url);
        // The advice reads 2 while the first clip plays: starting an episode has already taken one
        // of the three.
        Assert.Equal("2", m_Video.adviceNumEpisodes.GetComponent<NumEpisodesAdvice>().numEpisodes.GetComponent<Text>().text);
        Assert.False(m_Episodes.gameObject.activeSelf);

        int happiness = save.m_happiness;
        // The start is moved 60 seconds back before the clip ends. The test expects that watch to
        // raise happiness by exactly 3 when the video closes.
        WatchedFor(60);
        Host.StepSeconds(VideoPlayer.DefaultLength);
        Assert.False(m_Video.gameObject.activeSelf);
        Assert.True(m_Episodes.gameObject.activeSelf);
        Assert.Equal("2", m_Episodes.totalEpisodes.text);
        Assert.Equal(happiness + 3, save.m_happiness);
        Assert.Empty(Host.Errors);

        // Saved reads the copy on disk. The gems, the two remaining episodes and the single
        // watched-video entry must all have been written by the end of the clip.
        SGamePackageSave saved = Saved();
        Assert.Equal(0, saved.m_Gems);
        Assert.Equal(2, saved.m_TotalEpisodes);
        Assert.Single(saved.m_VideoYoutubeSaw);
    }

    [Theory]
    [InlineData(999, false)]
    [InlineData(1000, true)]
    public void UnlimitedEpisodes_CostThousandGems(int gems, bool bought)
    {
        SGamePackageSave.GetInstance().m_Gems = gems;
        BuildTv();
        m_Episodes.addEpisodes((int)UIEpisodes.TypeEpisodes.TE_UNLIMITED);
        Host.StepSeconds(2f);

        // A failed buy shows the gems popup and keeps the gems. A successful one leaves the popup
        // hidden, shows the unlimited banner, spends all 1000 and saves the flag.
        Assert.Equal(bought, m_Screen.gemsPopup.activeSelf == false);
        Assert.Equal(bought, m_Screen.uiEpisodesUnlimited.activeSelf);
        Assert.Equal(bought ? 0 : gems, SGamePackageSave.GetInstance().m_Gems);
        Assert.Equal(bought, Saved().m_HasYoutubeUnlimitedEpisodes);
    }

    [Fact]
    public void Controls_PauseNextAndClose()
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        // Two episodes let one play and one skip use up the whole count, after which Next is
        // hidden.
        save.m_TotalEpisodes = 2;
        BuildTv();
        m_Screen.playVideoYoutube();
        Host.Step(2);
        VideoPlayer player = m_Video.GetComponent<VideoPlayer>();

        // Showing the controls pauses the player. playPause resumes playback and hides the
        // controls again.
        m_Controls.showUI();
        Assert.False(player.isPlaying);
        Assert.True(m_Controls.controls.activeSelf);
        Assert.True(m_Controls.btnNextEpi.activeSelf);
        m_Controls.playPause();
        Assert.True(player.isPlaying);
        Assert.False(m_Controls.controls.activeSelf);

        // The skip spends the second episode and records a second watched video, bringing the
        // count to 0 and the list to two names.
        m_Controls.nextEpisode();
        Host.Step(2);
        Assert.Equal(0, save.m_TotalEpisodes);
        Assert.True(player.isPlaying);
        Assert.Equal(2, save.m_VideoYoutubeSaw.Count);

        m_Controls.showUI();
        Assert.False(m_Controls.btnNextEpi.activeSelf);
        m_Controls.close();
        Assert.False(m_Video.gameObject.activeSelf);
        // Closing with no episodes left leaves Play disabled.
        Assert.False(m_Episodes.playButton.interactable);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CloseAndBackKey_FadeThenLeaveToMainOrGems()
    {
        // The room's game object (Game.Awake, SGameIA.init) lives on under the TV scene.
        GameObject game = new GameObject("Game");
        UnityEngine.Object.DontDestroyOnLoad(game);
        SGameIA.init(Data, game.AddComponent<RoomTests.NeedsRunner>());
        BuildTv();
        // The key is held for one frame and released. The following second lets the fade run
        // before Main becomes the active scene, and leaving this way sets
        // isLastScreenVideoYoutube.
        Input.SetKey(KeyCode.Escape, true);
        Host.Step();
        Input.SetKey(KeyCode.Escape, false);
        Host.StepSeconds(1f);
        Assert.Equal("Assets/Scenes/Main.unity", SceneManager.GetActiveScene().path);
        Assert.True(SPermanetVariables.isLastScreenVideoYoutube);

        // A second TV is built while Main is active. closeScreenVideo(1) leads to the gems scene
        // instead of Main.
        BuildTv();
        m_Screen.closeScreenVideo(1);
        Host.StepSeconds(1f);
        Assert.Equal("Assets/Scenes/UIGems.unity", SceneManager.GetActiveScene().path);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NoInternet_PopupAndNoEpisodeSpent()
    {
        // With reachability off, Play shows the internet popup, keeps the video hidden and does
        // not touch the episode count. confirm then hides the popup.
        Application.internetReachability = NetworkReachability.NotReachable;
        BuildTv();
        int episodes = SGamePackageSave.GetInstance().m_TotalEpisodes;
        m_Episodes.playButton.onClick.Invoke();
        Assert.True(m_Screen.internetPopup.activeSelf);
        Assert.False(m_Video.gameObject.activeSelf);
        Assert.Equal(episodes, SGamePackageSave.GetInstance().m_TotalEpisodes);
        m_Screen.internetPopup.GetComponent<PopUpMarketGems>().confirm();
        Assert.False(m_Screen.internetPopup.activeSelf);
    }

    [Fact]
    public void InfoLanguage_ChoosesTheVideoList()
    {
        BuildTv();
        m_Screen.moreInfo();
        Host.Step();
        // Choosing Japanese enables that flag and writes "jp" to the save on disk.
        m_Info.changeLanguage((int)UIInfo.VideoLanguage.VL_JAPANESE);
        Assert.True(m_Info.languageList[(int)UIInfo.VideoLanguage.VL_JAPANESE].enabled);
        Assert.Equal("jp", Saved().m_VideoYoutubeLanguage);

        m_Screen.backToEpisodes();
        m_Screen.playVideoYoutube();
        Host.Step(2);
        // The first watched name must come from videoJapanese, so the saved language picks the
        // list that playback draws from.
        string seen = SGamePackageSave.GetInstance().m_VideoYoutubeSaw[0];
        Assert.Contains(m_Video.videoData.videoJapanese, v => v.name == seen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StalledLoading_ErrorRefundsEpisode_RetryPlays()
    {
        // The static list is saved first, and the finally block restores it even when an assert
        // throws. A list holding only 720 is what this test uses to make loading stall.
        int[] resolutions = RequestResolver.Resolutions;
        RequestResolver.Resolutions = new int[] { 720 };
        try
        {
            BuildTv();
            m_Screen.playVideoYoutube();
            IntroTips tips = m_Video.background.GetComponent<IntroTips>();
            // Retry is still hidden at 9 seconds and shown by 10.5, so the stall timeout falls
            // between those two points.
            Host.StepSeconds(9f);
            Assert.False(tips.retryBtn.activeSelf);
            Host.StepSeconds(1.5f);
            Assert.True(tips.retryBtn.activeSelf && tips.backBtn.activeSelf);
            // The count is 5 after the stall and 4 after a successful retry: the stalled start did
            // not keep its episode, and the retry spends one.
            Assert.Equal(5, SGamePackageSave.GetInstance().m_TotalEpisodes);

            // The resolutions are restored before the retry, so the second load can succeed.
            RequestResolver.Resolutions = resolutions;
            m_Video.retryLoadVideo();
            Host.Step(2);
            Assert.False(tips.retryBtn.activeSelf);
            Assert.True(m_Video.isVideoPlaying());
            Assert.Equal(4, SGamePackageSave.GetInstance().m_TotalEpisodes);
            Assert.Empty(Host.Errors);
        }
        finally
        {
            RequestResolver.Resolutions = resolutions;
        }
    }

    [Fact]
    public void EveryVideoOfAListWatchedStillGivesOne_AnEmptyListNone()
    {
        // A list with one English video. Once that video has been returned, a further request must
        // still return it.
        VideoData data = new VideoData();
        data.init();
        data.saveVideoBytes();
        data.addVideo(1, "ab", UIInfo.VideoLanguage.VL_ENGLISH);
        string first = data.getNewVideoName(UIInfo.VideoLanguage.VL_ENGLISH);
        // The second request runs on another task and is waited on for 5 seconds, so a call that
        // never returns fails the test instead of hanging it.
        var again = System.Threading.Tasks.Task.Run(() => data.getNewVideoName(UIInfo.VideoLanguage.VL_ENGLISH));
        Assert.True(again.Wait(5000));
        Assert.Equal(first, again.Result);
        // Spanish has no videos, and the call returns an empty name rather than throwing.
        Assert.Equal("", data.getNewVideoName(UIInfo.VideoLanguage.VL_SPANISH));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BackAfterTheGemsOrInternetPopupClosed_LeavesTheScreen(bool gems)
    {
        // The gems case keeps the constructor's online setting. The other case goes offline so
        // that Play raises the internet popup.
        Application.internetReachability = gems ? Application.internetReachability : NetworkReachability.NotReachable;
        SGameIA.init(Data, new GameObject("Game").AddComponent<RoomTests.NeedsRunner>());
        BuildTv();
        if (gems)
        {
            m_Screen.showGemsPopup();
            m_Screen.gemsPopup.GetComponent<PopUpMarketGems>().close();
        }
        else
        {
            m_Screen.playVideoYoutube();
            m_Screen.internetPopup.GetComponent<PopUpMarketGems>().confirm();
        }
        // After either popup is dismissed, one Escape press must start the close fade without
        // logging an error.
        Input.SetKey(KeyCode.Escape, true);
        Host.Step();
        Input.SetKey(KeyCode.Escape, false);
        Host.Step();
        Assert.Empty(Host.Errors);
        Assert.True(m_Screen.fadeCloseScreen.activeSelf);
    }

    [Fact]
    public void NextEpisodeStalls_RetryLoadsThatEpisode()
    {
        // The first play loads with the full list. Only the next-episode load is limited to 720,
        // so that is the load that stalls.
        int[] resolutions = RequestResolver.Resolutions;
        BuildTv();
        m_Screen.playVideoYoutube();
        Host.Step(2);
        VideoPlayer player = m_Video.GetComponent<VideoPlayer>();
        string first = player.url;
        RequestResolver.Resolutions = new int[] { 720 };
        m_Video.nextEpisode();
        // 10.5 seconds is the point by which the stalled-loading test sees retry appear.
        Host.StepSeconds(10.5f);
        RequestResolver.Resolutions = resolutions;
        m_Video.retryLoadVideo();
        Host.Step(2);
        Assert.True(player.isPlaying);
        // Retry must load the next episode, not replay the first, so the url must change.
        Assert.NotEqual(first, player.url);
    }
}
