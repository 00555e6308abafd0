// Stand-in for Unity's VideoPlayer (engine, not rebuilt): no decoding and no network. Prepare completes on
// the next frame (prepareCompleted is raised from the component's Update); Play "plays" for
// VideoPlayer.DefaultLength seconds of simulated time (Time.time), then raises loopPointReached and stops.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        Url = 1
    }

    public enum VideoAudioOutputMode
    {
        AudioSource = 1,
        Direct = 2
    }

    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        /// <summary>Stand-in setting: how long every video lasts, in seconds.</summary>
        public static float DefaultLength = 3f;

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;

        public bool playOnAwake = true;
        public VideoSource source;
        public string url;
        public VideoAudioOutputMode audioOutputMode = VideoAudioOutputMode.Direct;

        private bool m_Preparing;
        private int m_PrepareFrame;
        private bool m_Prepared;
        private bool m_WantsPlay;
        private bool m_Playing;
        private double m_Time;        // position when not playing, or at m_StartedAt
        private float m_StartedAt;
        private float m_Length;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        /// <summary>Position in seconds.</summary>
        public double time
        {
            get { return m_Playing ? m_Time + (Time.time - m_StartedAt) : m_Time; }
        }

        /// <summary>No sound is played, so the audio settings are not kept.</summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        /// <summary>Starts preparing; isPrepared and prepareCompleted come on the next frame.</summary>
        public void Prepare()
        {
            if (m_Prepared || m_Preparing)
            {
                return;
            }
            m_Preparing = true;
            m_PrepareFrame = Time.frameCount;
        }

        /// <summary>Plays from the current position; an unprepared video is prepared first.</summary>
        public void Play()
        {
            if (!m_Prepared)
            {
                m_WantsPlay = true;
                Prepare();
                return;
            }
            StartPlaying();
        }

        public void Pause()
        {
            m_WantsPlay = false;
            if (m_Playing)
            {
                m_Time = time;
                m_Playing = false;
            }
        }

        /// <summary>Stops, goes back to the start and releases the prepared video.</summary>
        public void Stop()
        {
            m_WantsPlay = false;
            m_Playing = false;
            m_Preparing = false;
            m_Prepared = false;
            m_Time = 0.0;
        }

        private void StartPlaying()
        {
            m_WantsPlay = false;
            if (m_Playing)
            {
                return;
            }
            m_Playing = true;
            m_StartedAt = Time.time;
        }

        private void Update()
        {
            if (m_Preparing && Time.frameCount > m_PrepareFrame)
            {
                m_Preparing = false;
                m_Prepared = true;
                m_Length = DefaultLength;
                m_Time = 0.0;
                if (prepareCompleted != null)
                {
                    prepareCompleted(this);
                }
                if (m_WantsPlay && m_Prepared)
                {
                    StartPlaying();
                }
            }
            if (m_Playing && time >= m_Length)
            {
                m_Playing = false;
                m_Time = 0.0;
                if (loopPointReached != null)
                {
                    loopPointReached(this);
                }
            }
        }
    }
}
