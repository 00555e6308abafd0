using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects by TypeSound, with the clips of a SoundsData asset.
/// Its GameObject is kept across scenes and holds one AudioSource for music and a few for effects.
/// </summary>
public class SSoundManager : MonoBehaviour
{
    static SSoundManager instance = null;

    /// <summary>
    /// How many effects can sound at once; a further effect takes the source used longest ago.
    /// </summary>
    private const int m_NumFXSources = 4;

    private SoundsData m_DataSounds;

    private AudioSource m_MusicSource;
    private AudioSource[] m_FXSources;
    /// <summary>
    /// The sound each effect source was last given, so stopSFX finds it by type.
    /// </summary>
    private TypeSound[] m_FXSounds;
    private int m_NextFXSource;

    public static SSoundManager GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("SSoundManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<SSoundManager>();
        }
        return instance;
    }

    void Awake()
    {
        createSources();
    }

    /// <summary>
    /// Builds the sources once; safe to call again.
    /// </summary>
    private void createSources()
    {
        if (m_MusicSource != null)
        {
            return;
        }

        m_MusicSource = gameObject.AddComponent<AudioSource>();
        m_MusicSource.loop = true;

        m_FXSources = new AudioSource[m_NumFXSources];
        m_FXSounds = new TypeSound[m_NumFXSources];
        for (int i = 0; i < m_NumFXSources; i++)
        {
            m_FXSources[i] = gameObject.AddComponent<AudioSource>();
            m_FXSources[i].loop = false;
        }
        m_NextFXSource = 0;
    }

    public void setDataSounds(SoundsData data)
    {
        m_DataSounds = data;
    }

    /// <summary>
    /// Null when no data is set or the data has no clip for the sound; the caller then plays
    /// nothing.
    /// </summary>
    private AudioClip getClip(TypeSound sound)
    {
        if (m_DataSounds == null || m_DataSounds.sounds == null)
        {
            Debug.LogWarning("SSoundManager: no sounds data for " + sound);
            return null;
        }

        AudioClip clip = m_DataSounds.getAudioClip(sound);
        if (clip == null)
        {
            Debug.LogWarning("SSoundManager: no clip for " + sound);
        }
        return clip;
    }

    /// <summary>
    /// Plays an effect on a free effect source, or on the one used longest ago when all are busy.
    /// A looping effect sounds until stopSFX or stopAllSFX.
    /// </summary>
    public void playSoundFX(TypeSound sound, bool loop = false)
    {
        createSources();

        AudioClip clip = getClip(sound);
        if (clip == null)
        {
            return;
        }

        int index = -1;
        for (int i = 0; i < m_NumFXSources; i++)
        {
            if (!m_FXSources[i].isPlaying)
            {
                index = i;
                break;
            }
        }

        if (index < 0)
        {
            index = m_NextFXSource;
            m_FXSources[index].Stop();
        }
        m_NextFXSource = (index + 1) % m_NumFXSources;

        AudioSource source = m_FXSources[index];
        source.clip = clip;
        source.loop = loop;
        source.Play();
        m_FXSounds[index] = sound;
    }

    /// <summary>
    /// Stops every effect source playing this sound.
    /// </summary>
    public void stopSFX(TypeSound sound)
    {
        createSources();

        for (int i = 0; i < m_NumFXSources; i++)
        {
            if (m_FXSources[i].isPlaying && m_FXSounds[i] == sound)
            {
                m_FXSources[i].Stop();
                m_FXSources[i].loop = false;
            }
        }
    }

    /// <summary>
    /// Stops every effect; the music goes on.
    /// </summary>
    public void stopAllSFX()
    {
        createSources();

        for (int i = 0; i < m_NumFXSources; i++)
        {
            m_FXSources[i].Stop();
            m_FXSources[i].loop = false;
        }
    }

    /// <summary>
    /// Plays the sound as looping music, in place of any music playing.
    /// </summary>
    public void playMusic(TypeSound sound)
    {
        createSources();

        AudioClip clip = getClip(sound);
        if (clip == null)
        {
            return;
        }

        m_MusicSource.Stop();
        m_MusicSource.clip = clip;
        m_MusicSource.loop = true;
        m_MusicSource.Play();
    }

    public void stopMusic()
    {
        createSources();

        m_MusicSource.Stop();
    }

    /// <summary>
    /// Music while the pet sleeps: the night theme, looping, until stopMusic.
    /// </summary>
    public void SleepMusic()
    {
        playMusic(TypeSound.TS_NOCHE);
    }

    /// <summary>
    /// Effect of a reward sliding in (daily reward and gift reveals).
    /// </summary>
    public void slideFX()
    {
        playSoundFX(TypeSound.TS_SLIDE);
    }

    /// <summary>
    /// Effect of a card turned over in the card game.
    /// </summary>
    public void cardGameTurnCardFX()
    {
        playSoundFX(TypeSound.TS_CARDGAME_TURNCARD);
    }
}
