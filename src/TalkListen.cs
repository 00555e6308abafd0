/*
 * Lets the character repeat what the player says. After a calibration pass sets loudness
 * thresholds, each frame samples the peak microphone level while the animator is Idle. A loud
 * short window starts the listen animation and remembers where speech began in the 11025 Hz
 * recording. A quiet long window then ends recording and stores its duration. The public endListen
 * schedules speak, which replays the clip from the remembered position at a raised pitch and
 * restores the idle animation when it finishes. A tap, disableTalking, tutorial mode or turning
 * talking mode off cancels playback and clears the phase flags.
 */
using System.Collections;
using UnityEngine;

public class TalkListen : MonoBehaviour
{
    public Animator animator;
    public Standard standard;
    /// <summary>
    /// Playback pitch. It also divides the wait in delayPlayAudio, because a clip played faster
    /// ends sooner.
    /// </summary>
    public float pitch = 1.4f;

    /// <summary>
    /// Set by calibration to the ambient average plus 35 (start) and plus 20 (stop). They stay 0
    /// until then, which makes both detectors return -1.
    /// </summary>
    private float startSensitivy;
    private float stopSensitivy;

    private AnimatorStateInfo stateInfo;
    private AudioSource audioSource;

    /// <summary>
    /// isAnalyzing means recording while waiting for speech, isListening means speech has started,
    /// and isSpeaking runs from the end of recording until playback ends. disabled blocks speak.
    /// </summary>
    private bool isListening;
    private bool isSpeaking;
    private bool isAnalyzing;
    private bool disabled;

    float[] startValues;
    float[] stopValues;
    float[] calibrateValues;

    /// <summary>
    /// Window lengths in frames: 3 so speech is noticed quickly, 30 so short pauses do not end
    /// listening, and 20 for calibration.
    /// </summary>
    int startSizeValues = 3;
    int stopSizeValues = 30;
    int calibrateSizeValues = 20;

    int startIndex, stopIndex;
    int calibrateIndex;
    float startListeningTime, stopListeningTime;

    bool isCalibrated;
    bool isCalibrating;
    /// <summary>
    /// Microphone sample position at speech start; playAudio turns it into seconds by dividing by
    /// the 11025 Hz rate.
    /// </summary>
    int delay;

    /// <summary>
    /// Handle of the pending delayPlayAudio; speak starts playback only while this is null.
    /// </summary>
    IEnumerator coroutine;

    // Use this for initialization
    void Start()
    {
        Debug.Log("TALKING LISTEN START");
        isCalibrated = false;
        isCalibrating = false;
        isListening = false;
        isSpeaking = false;
        audioSource = GetComponent<AudioSource>();
        audioSource.pitch = this.pitch;
        startValues = new float[startSizeValues];
        stopValues = new float[stopSizeValues];
        calibrateValues = new float[calibrateSizeValues];
        startIndex = stopIndex = 0;
        // Calibration starts only with a microphone present and permission granted; otherwise
        // isCalibrated stays false and analysis never begins.
        calibrate();
    }

    public void AssignStartAction()
    {
        // Removing before adding leaves exactly one Reset subscription however often this is
        // called.
        standard.startActionAction -= Reset;
        standard.startActionAction += Reset;
    }
    private void calibrate()
    {
        Debug.Log("TALKLISTEN calibrate ");
        if (Microphone.devices.Length > 0 && SPermanetVariables.isMicrophonePermitted)
        {
            Debug.Log("TALKLISTEN calibrate TRUE");
            // Records into a looping 60-second buffer at 11025 Hz, which Update samples every
            // frame.
            audioSource.clip = Microphone.Start(null, true, 60, 11025);
            isCalibrating = true;
        }

    }

    private void Reset()
    {
        isListening = isSpeaking = isAnalyzing = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!SPermanetVariables.isMicrophonePermitted)
        {
            return;
        }

        // One slot is filled per frame, and the average over the whole array is taken on the frame
        // that writes the last slot. The microphone is then stopped until analysis starts it
        // again.
        if (isCalibrating)
        {
            float sumVolumen = 0;
            calibrateIndex++;
            calibrateValues[calibrateIndex] = GetMicrophoneVolume();

            for (int i = 0; i < calibrateValues.Length; i++)
                sumVolumen += calibrateValues[i];

            if (calibrateIndex == calibrateValues.Length - 1)
            {
                var value = sumVolumen / calibrateValues.Length;
                // Example: an ambient average of 10 gives a start threshold of 45 and a stop
                // threshold of 30, on the 0-100 scale of GetMicrophoneVolume.
                startSensitivy = value + 35;
                stopSensitivy = value + 20;
                isCalibrating = false;
                isCalibrated = true;
                Microphone.End(null);
            }
            return;
        }

        // A new recording starts only when the character is idle, talking mode is on and no phase
        // is active. Setting isAnalyzing keeps this from restarting the microphone every frame.
        if (Microphone.devices.Length > 0 && !isListening && !isSpeaking && isCalibrated && !isAnalyzing && !SPermanetVariables.InTutorialMode && SPermanetVariables.TalkingModeEnabled && animator && this.standard.gameObject.activeSelf && SPermanetVariables.isMicrophonePermitted)
        {
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName("Idle"))
            {
                isAnalyzing = true;
                audioSource.clip = Microphone.Start(null, true, 60, 11025);
            }
        }


        // detectStartActivity returns 1 only on the frame its 3-slot window completes with an
        // average above the start threshold.
        if (!isListening && !isSpeaking && isAnalyzing && isCalibrated && SPermanetVariables.TalkingModeEnabled && detectStartActivity() == 1)
        {
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName("Idle"))
            {
                // Captured now so playback can skip the silence recorded before speech began.
                delay = Microphone.GetPosition(null);
                listen();
                startListeningTime = Time.time;
                isAnalyzing = false;
                isListening = true;
            }
        }

        // 0 means a full 30-frame window averaged at or below the stop threshold; the -1 returned
        // between windows is ignored.
        if (isListening && !isSpeaking && isCalibrated && detectStopActivity() == 0)
        {
            isSpeaking = true;

            // Recorded duration in seconds, used later as the playback wait.
            stopListeningTime = Time.time - startListeningTime;
            stopListen();
            Microphone.End(null);
        }


        // Turning talking mode off or entering tutorial mode aborts any listen or speak animation
        // along with its coroutine and pending invokes.
        if ((this.standard.gameObject.activeSelf && !SPermanetVariables.TalkingModeEnabled) || SPermanetVariables.InTutorialMode)
        {
            if (animator.GetBool("TalkListen"))
            {

                if (coroutine != null)
                    StopCoroutine(coroutine);

                Microphone.End(null);
                audioSource.Stop();
                Reset();
                CancelInvoke();
            }
        }



        // A tap during listen or speak cancels it and returns the animator to Normal or Tired to
        // match the character's current status.
        if (this.standard.gameObject.activeSelf && animator && animator.GetBool("TalkListen"))
        {
            if ((Input.touchCount > 0
            && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
            {
                if (coroutine != null)
                    StopCoroutine(coroutine);

                Microphone.End(null);
                audioSource.Stop();
                Reset();
                CancelInvoke();
                animator.SetBool("TalkListen", false);
                if (standard.getStatusPocoyo() == Standard.NORMAL_POCOYO)
                {
                    animator.SetBool("Normal", true);
                }
                else if (standard.getStatusPocoyo() == Standard.TIRED_POCOYO)
                {
                    animator.SetBool("Tired", true);
                }
            }

        }

    }

    public void disableTalking()
    {
        disabled = true;
        Microphone.End(null);
        if (coroutine != null)
            StopCoroutine(coroutine);
        if (audioSource)
            audioSource.Stop();
        Reset();
        CancelInvoke();

        if (animator.GetBool("TalkListen"))
        {
            animator.Rebind();
            animator.SetBool("TalkListen", false);
            animator.SetBool("Normal", true);
        }
    }

    /// <summary>
    /// Waits for the time the clip takes at the raised pitch, then clears the phase flags and
    /// resumes the idle animation. Example: 2 s recorded at pitch 1.4 gives a wait of about 1.43 s.
    /// </summary>
    IEnumerator delayPlayAudio(float time)
    {
        yield return new WaitForSeconds(time / pitch);
        isListening = false;
        isSpeaking = false;
        animator.SetBool("TalkListen", false);
        if (standard.getStatusPocoyo() == Standard.NORMAL_POCOYO)
        {
            animator.SetBool("Normal", true);
        }
        else if (standard.getStatusPocoyo() == Standard.TIRED_POCOYO)
        {
            animator.SetBool("Tired", true);
        }
        standard.StopPocoyo(true);
    }

    /// <summary>
    /// Ring buffer: advances the index (wrapping from the last slot to 0), stores this frame's
    /// level and sums every slot. It reports only when the last slot was just written, 1 above the
    /// threshold and 0 otherwise. Every other frame, and any frame before calibration, returns -1.
    /// </summary>
    private int detectStartActivity()
    {
        if (startSensitivy > 0)
        {
            float sumVolumen = 0;
            if (startIndex == startValues.Length - 1)
            {
                startIndex = 0;
            }
            else
            {
                startIndex++;
            }

            startValues[startIndex] = GetMicrophoneVolume();

            for (int i = 0; i < startValues.Length; i++)
                sumVolumen += startValues[i];

            if (startIndex == startValues.Length - 1)
            {
                if (sumVolumen / startValues.Length > startSensitivy)
                    return 1;
                else
                    return 0;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same scheme as detectStartActivity, over 30 slots and with the stop threshold.
    /// </summary>
    private int detectStopActivity()
    {
        if (stopSensitivy > 0)
        {
            float sumVolumen = 0;
            if (stopIndex == stopValues.Length - 1)
            {
                stopIndex = 0;
            }
            else
            {
                stopIndex++;
            }

            stopValues[stopIndex] = GetMicrophoneVolume();

            for (int i = 0; i < stopValues.Length; i++)
                sumVolumen += stopValues[i];

            if (stopIndex == stopValues.Length - 1)
            {
                if (sumVolumen / stopValues.Length > stopSensitivy)
                    return 1;
                else
                    return 0;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reads the 128 samples ending just before the write position and keeps the largest squared
    /// sample. The fourth root of that is the peak magnitude, so a peak of -0.3 returns 30. Returns
    /// 0 when not recording or when the position is still 128 or less.
    /// </summary>
    private float GetMicrophoneVolume()
    {
        //referenceSamples should be a power of 2 like 128
        int referenceSamples = 128;
        if (Microphone.IsRecording(null) && Microphone.GetPosition(null) > referenceSamples)
        {
            //Create a float array the size of our reference samples
            float[] samples = new float[referenceSamples];
            // Get a segment of microphone data beginning at where the mic paused. 
            //Start the segment one width back from that position so we get a little extra data for processing.
            int startPos = Microphone.GetPosition(null) - (referenceSamples + 1);
            //GetData basically gets the current output levell at the mic and allows us to store it in the float array
            audioSource.clip.GetData(samples, startPos);

            float rootMeanSquared = 0;
            for (int i = 0; i < referenceSamples; i++)
            {
                float volume = samples[i] * samples[i];
                if (rootMeanSquared < volume)
                    rootMeanSquared = volume;
            }
            return (Mathf.Sqrt(Mathf.Sqrt(rootMeanSquared)) * 100);
        }
        return 0;
    }

    /// <summary>
    /// Clears the idle-variant integers, switches the animator to listen (type 1) and clears
    /// disabled so a later speak may run.
    /// </summary>
    private void listen()
    {
        animator.SetInteger("typeIdleTired", 0);
        animator.SetInteger("TypeIdleStatus", 0);
        animator.SetInteger("TypeIdle", 0);
        standard.StopPocoyo(false);
        animator.SetBool("Normal", false);
        animator.SetBool("TalkListen", true);
        animator.SetInteger("TalkListenType", 1);
        disabled = false;
        SPermanetVariables.TalkingModeEnabled = true;
    }

    /// <summary>
    /// Clearing the handle lets speak start playback later; the animator returns to Normal or
    /// Tired.
    /// </summary>
    private void stopListen()
    {
        coroutine = null;
        standard.StopPocoyo(true);
        animator.SetBool("TalkListen", false);
        if (standard.getStatusPocoyo() == Standard.NORMAL_POCOYO)
        {
            animator.SetBool("Normal", true);
        }
        else if (standard.getStatusPocoyo() == Standard.TIRED_POCOYO)
        {
            animator.SetBool("Tired", true);
        }
    }

    //Recommended delay >= 0.1f - 0.2f
    public void endListen()
    {
       
        
           Invoke("speak", 0.1f);

    }

    public void playAudio()
    {
        if (audioSource)
        {
            // Seeks past the audio recorded before speech began: a delay of 22050 samples starts
            // playback at 2 s.
            audioSource.time = (delay / 11025f);
            audioSource.Play();
        }
    }

    private void speak()
    {

        // Needs the handle that stopListen cleared. Setting disabled at the end makes this run
        // once per recording, until listen clears it again.
        if ((coroutine == null) && !disabled)
        {
            coroutine = delayPlayAudio(stopListeningTime);
            StartCoroutine(coroutine);
            animator.SetInteger("typeIdleTired", 0);
            animator.SetInteger("TypeIdleStatus", 0);
            animator.SetInteger("TypeIdle", 0);
            standard.StopPocoyo(false);
            animator.SetBool("Normal", false);
            animator.SetBool("TalkListen", true);
            animator.SetInteger("TalkListenType", 2);
            // The audio starts 0.3 s after the speak animation (type 2) is selected.
            Invoke("playAudio", 0.3f);
            disabled = true;
        }
    }

    /// <summary>
    /// Walking shares the disabled flag, so it can block or allow speak.
    /// </summary>
    public void startWalkingPocoyo(bool _value)
    {
        disabled = _value;
    }
}
