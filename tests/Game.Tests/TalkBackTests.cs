// Talk back: the pet listens through the microphone (once the microphone dialogs allow it) and
// speaks the recorded voice back at a raised pitch.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TalkBackTests : GameTest
{
    /// <summary>
    /// Sample rate of the generated voice file; the replay check also uses it to turn the source's
    /// play time in seconds into a sample index.
    /// </summary>
    private const int Rate = 11025;

    private TalkListen m_Listener;
    private Animator m_Animator;
    private ManagerIdle m_Relay;

    /// <summary>The voice the microphone hears: 1.5 s of silence, 1 s of a tone, 3 s of silence.</summary>
    private void MakeVoice()
    {
        string path = Path.Combine(SaveDir, "voice.wav");
        // Rate * 11 / 2 is 60637 samples, 5.5 s of mono audio; the array starts as zeros, which is
        // the silence.
        short[] pcm = new short[Rate * 11 / 2];
        // From sample 16537 (Rate*3/2) up to 27562 (Rate*5/2) a 440 Hz sine of amplitude 16000,
        // about half the 16-bit range, makes the 1 s tone.
        for (int i = Rate * 3 / 2; i < Rate * 5 / 2; i++)
        {
            pcm[i] = (short)(16000 * Math.Sin(2 * Math.PI * 440 * i / Rate));
        }
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            // A 44-byte WAV header for 16-bit mono PCM: the RIFF size is 36 plus the data length,
            // the byte rate is Rate*2 and the block align is 2, since each sample is two bytes.
            // BinaryWriter writes the ints and shorts little-endian, as the format requires.
            w.Write("RIFF".ToCharArray());
            w.Write(36 + pcm.Length * 2);
            w.Write("WAVEfmt ".ToCharArray());
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(Rate);
            w.Write(Rate * 2);
            w.Write((short)2);
            w.Write((short)16);
            w.Write("data".ToCharArray());
            w.Write(pcm.Length * 2);
            foreach (short s in pcm)
            {
                w.Write(s);
            }
        }
        // The microphone is pointed at this file, so what the listener records is this voice.
        Microphone.WavFilePath = path;
    }

    /// <summary>The main scene's pet as TalkListen reaches it: Standard with its character, Taps and the listener.</summary>
    private void BuildPet()
    {
        SGameIA.data = Data;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject canvas = new GameObject("Canvas");
        Make<MainScreenCtrl>("MainScreen", canvas.transform).enabled = false;
        Activate(canvas.transform.Find("MainScreen").GetComponent<MainScreenCtrl>());

        Standard pet = Make<Standard>("Pet");
        pet.gameObject.AddComponent<Idle>();
        pet.min = Child(null, "Min").transform;
        pet.max = Child(null, "Max").transform;
        pet.pocoyoAction = Child(null, "PetAction");
        pet.pocoyo_caps = Child(null, "Caps");
        pet.action_pocoyo_caps = Child(null, "ActionCaps");
        // Characters are made for every index up to the worn disguise's resource_index, so the
        // child at that index exists; m_Animator and m_Relay keep the last one made, the one
        // matching the disguise.
        int shown = Data.clothesData.GetClothesItemById(SGamePackageSave.GetInstance().m_disguise).resource_index;
        for (int i = 0; i <= shown; i++)
        {
            GameObject character = Child(pet.transform, "Character" + i);
            Child(pet.pocoyoAction.transform, "Action" + i);
            m_Animator = character.AddComponent<Animator>();
            m_Relay = character.AddComponent<ManagerIdle>();
            m_Relay.pocoyoController = pet.gameObject;
        }

        Taps taps = Make<Taps>("Taps");
        taps.standard = pet;
        taps.animator = m_Animator;
        m_Listener = Make<TalkListen>("Listener");
        m_Listener.gameObject.AddComponent<AudioSource>();
        Activate(taps);
        Activate(m_Listener);
        Activate(pet);
        // One step lets the activated components start before the animator is put into Idle.
        Host.Step();
        m_Animator.Play("Idle");
    }

    private static bool StepUntil(Func<bool> done, float seconds)
    {
        // Advances one frame at a time until the condition holds or the time runs out, then checks
        // once more so a condition met on the last frame still counts.
        for (float t = 0; t < seconds && !done(); t += Host.FrameTime)
        {
            Host.Step();
        }
        return done();
    }

    /// <summary>Listens until the voice stops, lets the listening clip end, and checks the replay.</summary>
    private void AssertListensAndSpeaksBack()
    {
        Assert.True(StepUntil(() => m_Animator.GetBool("TalkListen"), 5f), "the pet never heard the voice");
        // Type 1 is expected while listening and type 2 during the replay below.
        Assert.Equal(1, m_Animator.GetInteger("TalkListenType"));
        Assert.True(StepUntil(() => !m_Animator.GetBool("TalkListen"), 5f), "the pet never stopped listening");
        // By the time TalkListen clears, after the trailing silence, recording must have stopped.
        Assert.False(Microphone.IsRecording(null));

        // endListen is called as the end of the listening clip would call it; half a second later
        // the replay should be running.
        m_Relay.endListen();
        Host.StepSeconds(0.5f);
        AudioSource voice = m_Listener.GetComponent<AudioSource>();
        Assert.True(m_Animator.GetBool("TalkListen"));
        Assert.Equal(2, m_Animator.GetInteger("TalkListenType"));
        Assert.True(voice.isPlaying);
        Assert.Equal(1.4f, voice.pitch);
        float[] heard = new float[64];
        // Reads 64 samples at the current play position, with voice.time*Rate turning seconds into
        // a sample index; a sample above 0.3 shows that the tone, not the silence, is being
        // played.
        voice.clip.GetData(heard, (int)(voice.time * Rate));
        Assert.Contains(heard, s => Math.Abs(s) > 0.3f);

        Assert.True(StepUntil(() => !m_Animator.GetBool("TalkListen"), 3f), "the replay never ended");
        // Once the replay ends, the animator is back in its Normal flag.
        Assert.True(m_Animator.GetBool("Normal"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AllowedAtLaunch_PetListensAndSpeaksBack()
    {
        MakeVoice();
        UIMicrophoneIntro dialog = Activate(Make<UIMicrophoneIntro>("MicrophoneDialog"));
        bool finished = false;
        // The finish event must not fire when the dialog is shown, only once the microphone is
        // accepted.
        dialog.microphoneFinish += () => finished = true;
        dialog.showMicrophoneDialog();
        Assert.False(finished);
        dialog.acceptMicrophone();
        Assert.True(finished);

        BuildPet();
        AssertListensAndSpeaksBack();
    }

    [Fact]
    public void RefusedAtLaunch_NothingHeard_UntilAllowedFromMainScreen()
    {
        MakeVoice();
        UIMicrophoneIntro dialog = Activate(Make<UIMicrophoneIntro>("MicrophoneDialog"));
        dialog.showMicrophoneDialog();
        dialog.declineMicrophone();

        BuildPet();
        // Six seconds covers the whole 5.5 s voice, so while permission is declined nothing may be
        // heard, recorded or replayed.
        Host.StepSeconds(6f);
        Assert.False(m_Animator.GetBool("TalkListen"));
        Assert.False(Microphone.IsRecording(null));
        Assert.False(m_Listener.GetComponent<AudioSource>().isPlaying);

        UIMicrophoneMain main = Make<UIMicrophoneMain>("Microphone");
        main.button = Child(main.transform, "Button");
        main.dialog = Child(main.transform, "Dialog", false);
        GameObject blocked = Child(null, "Blocked", false);
        // The listener and the blocking overlay are passed by reference; with permission declined,
        // the microphone button is shown.
        Activate(main).checkButtonMicrophoneShow(ref m_Listener, ref blocked);
        Assert.True(main.button.activeSelf);
        main.showDialog();
        Assert.True(main.dialog.activeSelf && blocked.activeSelf);
        main.acceptMicrophone();
        // Accepting hides the button, the dialog and the overlay, and the listener then hears the
        // voice just as in the launch case.
        Assert.False(main.button.activeSelf || main.dialog.activeSelf || blocked.activeSelf);

        AssertListensAndSpeaksBack();
    }

    /// <summary>Talking mode turned off while the pet already waits for a voice: the voice is not listened to.</summary>
    [Fact]
    public void TalkingModeOffWhileWaiting_NothingHeard()
    {
        MakeVoice();
        SPermanetVariables.isMicrophonePermitted = true;
        BuildPet();
        // After 1 s the listener is recording but still inside the 1.5 s of leading silence, so
        // the tone has not been heard yet.
        Host.StepSeconds(1f);
        Assert.True(Microphone.IsRecording(null));
        // Turning talking mode off now must keep the coming tone from being heard for the next 4
        // s, and the flag must stay off.
        SPermanetVariables.TalkingModeEnabled = false;
        Assert.False(StepUntil(() => m_Animator.GetBool("TalkListen"), 4f));
        Assert.False(SPermanetVariables.TalkingModeEnabled);
    }
}
