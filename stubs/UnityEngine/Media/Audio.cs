// Stand-in for Unity's AudioSource and AudioClip (engine, not rebuilt): no sound is made. A clip holds
// its samples in memory; a source "plays" on the simulated clock (Time.time): it is playing from Play
// until Stop, or until the rest of the clip has run at the source's pitch (never ends when looping).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float[] m_Data;
        private int m_Samples;
        private int m_Channels;
        private int m_Frequency;

        /// <summary>Called before the samples are read; the microphone uses it to bring a recording up to date.</summary>
        internal Action m_BeforeRead;

        /// <summary>A blank clip: one second of silence at 44100 Hz, mono.</summary>
        public AudioClip()
        {
            Init(44100, 1, 44100);
        }

        private void Init(int lengthSamples, int channels, int frequency)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
            {
                throw new ArgumentException("AudioClip needs a positive length, channel count and frequency");
            }
            m_Samples = lengthSamples;
            m_Channels = channels;
            m_Frequency = frequency;
            m_Data = new float[lengthSamples * channels];
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.Init(lengthSamples, channels, frequency);
            clip.name = name;
            return clip;
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return (float)m_Samples / m_Frequency; }
        }

        /// <summary>
        /// Fills data (interleaved channels) from sample frame offsetSamples on, wrapping round the
        /// end of the clip.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null)
            {
                return false;
            }
            if (m_BeforeRead != null)
            {
                m_BeforeRead();
            }
            int start = Wrap(offsetSamples) * m_Channels;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = m_Data[(start + i) % m_Data.Length];
            }
            return true;
        }

        private int Wrap(int frame)
        {
            int r = frame % m_Samples;
            return r < 0 ? r + m_Samples : r;
        }

        internal void WriteFrame(int frame, float value)
        {
            int at = Wrap(frame) * m_Channels;
            for (int c = 0; c < m_Channels; c++)
            {
                m_Data[at + c] = value;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Pitch = 1f;
        private float m_Time;          // playback position when not running, or at m_StartedAt
        private float m_StartedAt;     // Time.time when the running stretch began
        private bool m_Running;

        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (m_Clip != value)
                {
                    m_Running = false;
                    m_Time = 0f;
                }
                m_Clip = value;
            }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                float now = time;
                m_Pitch = value;
                if (m_Running)
                {
                    m_Time = now;
                    m_StartedAt = Time.time;
                }
            }
        }

        /// <summary>Playback position in seconds within the clip.</summary>
        public float time
        {
            get
            {
                Advance();
                if (!m_Running)
                {
                    return m_Time;
                }
                float t = m_Time + (Time.time - m_StartedAt) * Math.Abs(m_Pitch);
                return (loop && m_Clip != null && m_Clip.length > 0f) ? t % m_Clip.length : t;
            }
            set
            {
                float len = m_Clip != null ? m_Clip.length : 0f;
                m_Time = Math.Max(0f, Math.Min(value, len));
                m_StartedAt = Time.time;
            }
        }

        /// <summary>True while the clip is running on the simulated clock.</summary>
        public bool isPlaying
        {
            get
            {
                Advance();
                return m_Running;
            }
        }

        /// <summary>Plays the clip from the current position (the start after Stop or after the end).</summary>
        public void Play()
        {
            Advance();
            if (m_Clip == null || m_Pitch == 0f)
            {
                return;
            }
            if (m_Running)
            {
                m_Time = 0f;
            }
            m_Running = true;
            m_StartedAt = Time.time;
        }

        public void Stop()
        {
            m_Running = false;
            m_Time = 0f;
        }

        /// <summary>Ends a non-looping run once the rest of the clip has played.</summary>
        private void Advance()
        {
            if (!m_Running || loop || m_Clip == null)
            {
                return;
            }
            float remaining = (m_Clip.length - m_Time) / Math.Abs(m_Pitch);
            if (Time.time - m_StartedAt >= remaining)
            {
                m_Running = false;
                m_Time = 0f;
            }
        }
    }
}
