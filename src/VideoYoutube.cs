/*
 * Fetches a YouTube stream for a video in the player's language and plays it through a VideoPlayer
 * routed to an AudioSource. Enabling the component, nextEpisode and retryLoadVideo each request
 * download URLs from RequestResolver. FinishLoadingUrls picks a stream and decrypts it if needed,
 * preparingVideo prepares it, and playVideo runs when preparation completes. A ten-second Invoke
 * of cancelPrepareVideoByTime races that chain: playVideo cancels it, and otherwise it stops the
 * load and shows the loading error. With limited episodes, nextEpisode and retryLoadVideo each
 * spend one of m_TotalEpisodes, and a timeout returns one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using GoogleMobileAds.Api;
using YoutubeLight;

public class VideoYoutube : MonoBehaviour
{
    public GameObject uiCanvas;
    
    public VideoData videoData;

    public GameObject background;

    public GameObject adviceNumEpisodes;
    
    private VideoPlayer videoPlayer;
    
    private AudioSource audioSource;

    private RequestResolver resolver = null;

    private UIScreenVideo uiScreenVideo = null;

    private string videoID;

    private int countVideosSaw = 0; 

    /// <summary>
    /// Seconds before a pending load is abandoned.
    /// </summary>
    private int timeToCancelVideo = 10;

    private string url = string.Empty;


    void Start() {
        Application.runInBackground = true;
        uiScreenVideo = GetComponentInParent<UIScreenVideo>();
    }

    /// <summary>
    /// The timeout is scheduled before init, so a URL request that never answers still ends in the
    /// loading error.
    /// </summary>
    void OnEnable()
    {
        background.SetActive(true);
        background.GetComponent<IntroTips>().retryLoad();
        Invoke("cancelPrepareVideoByTime", timeToCancelVideo);
        uiCanvas.SetActive(false);
        init();
    }

    private void init()
    {
        resolver = this.gameObject.GetComponent<RequestResolver>();
        videoPlayer = this.gameObject.GetComponent<VideoPlayer>();
        audioSource = this.gameObject.GetComponent<AudioSource>();
        videoID = videoData.getNewVideoName(getLanguage());
        StartCoroutine(resolver.GetDownloadUrls( FinishLoadingUrls, videoID, false ));
    }

    private UIInfo.VideoLanguage getLanguage(){
        string language = SGamePackageSave.GetInstance().m_VideoYoutubeLanguage;
        // A saved value of none falls back to the system language. Any code other than es, en, pt
        // or jp, such as fr, maps to English.
        if (language == "none")
        {
            language = Translation.GetInstance().getSystemLanguage();
        }

        if (language == "es"){
            return UIInfo.VideoLanguage.VL_SPANISH;
        } else if (language == "en"){
            return UIInfo.VideoLanguage.VL_ENGLISH;
        } else if (language == "pt"){
            return UIInfo.VideoLanguage.VL_BRAZILIAN;
        } else if (language == "jp"){
            return UIInfo.VideoLanguage.VL_JAPANESE;
        } else {
            return UIInfo.VideoLanguage.VL_ENGLISH;
        }
    }

    void FinishLoadingUrls(){
        List<VideoInfo> videos = resolver.videoInfos;
        foreach( VideoInfo info in videos ) {
            // Only the first 360p MP4 entry is used. If none exists, nothing is prepared and the
            // pending timeout ends the attempt.
            if( info.VideoType == VideoType.Mp4 && info.Resolution == 360 ) {
                if( info.RequiresDecryption ) {
                    StartCoroutine( resolver.DecryptDownloadUrl( DecryptVideoDone, info ) );
                }
                else {
                    DecryptVideoDone(info.DownloadUrl);
                }
                break;
            }
        }
    }

    void DecryptVideoDone(string _url){
        url = _url;
        preparingVideo();
    }

    private void preparingVideo()
    {
        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;
        audioSource.Stop();
        
        videoPlayer.source = VideoSource.Url;
        videoPlayer.url = url;
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSource);

        videoPlayer.Prepare();

        // This handler is removed again by playVideo or by the timeout.
        videoPlayer.prepareCompleted += new VideoPlayer.EventHandler(playVideo);
    }

    void playVideo(VideoPlayer vPlayer)
    {
        SAdsManager.GetInstance().LoadBanner(AdPosition.Top);
        SAdsManager.GetInstance().LoadInterstitial();

        // Preparation succeeded, so the pending timeout must not fire, refund an episode or show
        // the error.
        CancelInvoke("cancelPrepareVideoByTime");
        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_VIDEOVIEW);
        background.SetActive(false);

        // A newly built delegate removes the earlier one, because delegates with the same target
        // and method compare equal.
        videoPlayer.prepareCompleted -= new VideoPlayer.EventHandler(playVideo);
        videoPlayer.Play();
        audioSource.Play();
        // The end of the clip closes the screen through stopAndClose; removed first, as a skip or
        // close mid-video leaves it added.
        videoPlayer.loopPointReached -= new VideoPlayer.EventHandler(endVideoPlayed);
        videoPlayer.loopPointReached += new VideoPlayer.EventHandler(endVideoPlayed);
        uiCanvas.SetActive(true);
        // With limited episodes, the remaining-count notice is shown over the video until
        // playPause hides it.
        if (!SGamePackageSave.GetInstance().m_HasYoutubeUnlimitedEpisodes)
        {
            adviceNumEpisodes.SetActive(true);
            adviceNumEpisodes.GetComponent<NumEpisodesAdvice>().startTweens();
        }
    }

    void endVideoPlayed(VideoPlayer vPlayer)
    {
        videoPlayer.loopPointReached -= new VideoPlayer.EventHandler(endVideoPlayed);
        stopAndClose();
    }
    
    /// <summary>
    /// Any call first dismisses the episode notice. The return value is read after the Play or
    /// Pause call.
    /// </summary>
    public bool playPause()
    {
        if (adviceNumEpisodes.activeSelf)
        {
            adviceNumEpisodes.SetActive(false);
        }
        
        if (videoPlayer.isPlaying)
        {
            videoPlayer.Pause();
        }
        else
        {
            videoPlayer.Play();
        }

        return videoPlayer.isPlaying;
    }

    public void stopAndClose()
    {
        SAdsManager.GetInstance().HideBanner();
        if (videoPlayer.isPlaying)
        {
            videoPlayer.Stop();
        }
        // uiScreenVideo comes from the parent lookup in Start. Without it nothing takes over, and
        // only a warning is logged.
        if (uiScreenVideo)
        {
            uiScreenVideo.videoYoutubeToEpisodes();
        }
        else
        {
            Debug.LogWarning("Falta el UIScreenVideo GameObj");
        }
    }

    public void nextEpisode()
    {
        // Spends one episode before loading, and cancelPrepareVideoByTime adds it back if the load
        // times out. For example, a count of 5 drops to 4 and returns to 5 on failure.
        if (!SGamePackageSave.GetInstance().m_HasYoutubeUnlimitedEpisodes)
        {
            SGamePackageSave.GetInstance().m_TotalEpisodes--;
        }
        background.SetActive(true);
        Invoke("cancelPrepareVideoByTime", timeToCancelVideo);
        videoPlayer.Stop();
        uiCanvas.SetActive(false);

        videoID = videoData.getNewVideoName(getLanguage());
        StartCoroutine(resolver.GetDownloadUrls( FinishLoadingUrls, videoID, false ));
    }

    private void cancelPrepareVideoByTime(){
        // Clears any further scheduled timeouts, so stacked Invoke calls refund one episode, not
        // several.
        CancelInvoke("cancelPrepareVideoByTime");
        videoPlayer.Stop();
        videoPlayer.prepareCompleted -= new VideoPlayer.EventHandler(playVideo);
        background.GetComponent<IntroTips>().loadingError();
        if (!SGamePackageSave.GetInstance().m_HasYoutubeUnlimitedEpisodes)
        {
            SGamePackageSave.GetInstance().m_TotalEpisodes++;
        }
    }

    public void retryLoadVideo(){
        Invoke("cancelPrepareVideoByTime", timeToCancelVideo);
        if (!SGamePackageSave.GetInstance().m_HasYoutubeUnlimitedEpisodes)
        {
            SGamePackageSave.GetInstance().m_TotalEpisodes--;
        }
        background.GetComponent<IntroTips>().retryLoad();
        // Retries the same videoID rather than picking a new one, after spending an episode as
        // nextEpisode does.
        StartCoroutine(resolver.GetDownloadUrls( FinishLoadingUrls, videoID, false ));
    }

    public bool isVideoPlaying()
    {
        return videoPlayer.isPlaying;
    }
}
