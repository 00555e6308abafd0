using System;
using UnityEngine;

/// <summary>
/// The microphone permission dialog at launch (this object). Its accept and decline buttons record
/// the answer and raise microphoneFinish. The answer is kept in PlayerPrefs, as the phone keeps a
/// permission, so a later launch does not ask again.
/// </summary>
public class UIMicrophoneIntro : MonoBehaviour
{
    /// <summary>PlayerPrefs key of the answer: 0 not asked, 1 allowed, 2 refused.</summary>
    public const string MICROPHONE_PREF = "microphone";

    public event Action microphoneFinish;

    public void showMicrophoneDialog()
    {
        int answer = PlayerPrefs.GetInt(MICROPHONE_PREF);
        // Without a microphone there is nothing to ask; an earlier answer is used as it is.
        if (answer != 0 || Microphone.devices.Length == 0)
        {
            recordAnswer(answer == 1);
        }
    }

    public void acceptMicrophone()
    {
        recordAnswer(true);
    }

    public void declineMicrophone()
    {
        recordAnswer(false);
    }

    private void recordAnswer(bool permitted)
    {
        SPermanetVariables.isMicrophonePermitted = permitted;
        SPermanetVariables.isMicrophoneShow = true;
        PlayerPrefs.SetInt(MICROPHONE_PREF, permitted ? 1 : 2);
        if (microphoneFinish != null)
        {
            microphoneFinish();
        }
    }
}
