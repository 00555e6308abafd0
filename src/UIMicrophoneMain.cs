using UnityEngine;

/// <summary>
/// The main screen's microphone button, shown while the microphone is not allowed. It opens a
/// dialog that asks again; accepting lets the pet listen at once.
/// </summary>
public class UIMicrophoneMain : MonoBehaviour
{
    public GameObject button;
    public GameObject dialog;

    private TalkListen m_Listener;
    private GameObject m_BlockedScreen;

    public void checkButtonMicrophoneShow(ref TalkListen listener, ref GameObject blockedScreen)
    {
        m_Listener = listener;
        m_BlockedScreen = blockedScreen;
        button.SetActive(!SPermanetVariables.isMicrophonePermitted);
    }

    public void hideButton()
    {
        button.SetActive(false);
    }

    /// <summary>The button's tap.</summary>
    public void showDialog()
    {
        dialog.SetActive(true);
        m_BlockedScreen.SetActive(true);
    }

    public void acceptMicrophone()
    {
        SPermanetVariables.isMicrophonePermitted = true;
        SPermanetVariables.isMicrophoneShow = true;
        PlayerPrefs.SetInt(UIMicrophoneIntro.MICROPHONE_PREF, 1);
        closeDialog();
        hideButton();
        // The listener calibrates only in its Start, which ran before permission was given.
        m_Listener.SendMessage("calibrate");
    }

    public void declineMicrophone()
    {
        closeDialog();
    }

    private void closeDialog()
    {
        dialog.SetActive(false);
        m_BlockedScreen.SetActive(false);
    }
}
