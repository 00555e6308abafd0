using UnityEngine;
using UnityEngine.UI;

public class UIVideoYoutube : MonoBehaviour
{
    /// <summary>
    /// Show UI if player taps the screen
    /// </summary>
    public GameObject btnShowUI;
    public GameObject btnNextEpi;

    /// <summary>
    /// Container of the video controls
    /// </summary>
    public GameObject controls;

    /// <summary>
    /// Number of episodes of the package
    /// </summary>
    public Text numEpisodes;

    public VideoYoutube videoYoutube;

    private bool isPlaying = true;

    void OnEnable()
    {
        btnShowUI.SetActive(true);
        controls.SetActive(false);
        numEpisodes.text = SGamePackageSave.GetInstance().m_TotalEpisodes.ToString();
    }

    public void showUI()
    {
        // Repeated taps or back presses while the controls show must not toggle playback.
        if (controls.activeSelf)
        {
            return;
        }
        
        controls.SetActive(true);
        btnShowUI.SetActive(false);

        // Next episode stays available while episodes remain or the plan is unlimited.
        if (SGamePackageSave.GetInstance().m_TotalEpisodes <= 0 && !SGamePackageSave.GetInstance().m_HasYoutubeUnlimitedEpisodes)
        {
            btnNextEpi.SetActive(false);
        }
        else
        {
            btnNextEpi.SetActive(true);
        }

        // If the user has unlimited episodes, hide the number of episodes left
        if (SGamePackageSave.GetInstance().m_HasYoutubeUnlimitedEpisodes)
        {
            numEpisodes.transform.parent.gameObject.SetActive(false);
        }

        // Toggles playback. The controls were hidden, so this normally pauses; if the video
        // reports it is still playing, the controls hide again at once.
        playPause();
    }

    private void hideUI()
    {
        controls.SetActive(false);
        btnShowUI.SetActive(true);
    }

    public void playPause()
    {
        // Invert if playing and pause, or pause and playing
        if (videoYoutube)
        {
            // Without videoYoutube, isPlaying keeps its last value, which starts as true.
            isPlaying = videoYoutube.playPause();
        }

        // Hide the UI when playing
        if (isPlaying)
        {
            hideUI();
        }
    }

    public void close()
    {
        videoYoutube.stopAndClose();
    }

    public void nextEpisode()
    {
        videoYoutube.nextEpisode();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            showUI();
        }
    }
}
