// Stand-in for Unity's Microphone (engine device, not rebuilt): one device that "hears" a WAV file named
// by the stand-in's own setting Microphone.WavFilePath (16-bit PCM, mono or stereo; null = silence). A
// recording advances with the simulated clock (Time.realtimeSinceStartup since Start) times the clip's
// frequency; the clip returned by Start receives the file's samples (mixed to mono, mapped to the clip's
// frequency by index) from the file's start at the moment of Start, silence after the file's end, and
// wraps round the clip when loop is true.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Microphone
    {
        private const string DeviceName = "Built-in Microphone";

        /// <summary>Stand-in setting: the WAV file the microphone hears; null means silence.</summary>
        public static string WavFilePath;

        private static Recording s_Recording;
        private static string s_CachedPath;
        private static DateTime s_CachedStamp;
        private static WavSound s_CachedSound;

        public static string[] devices
        {
            get { return new string[] { DeviceName }; }
        }

        /// <summary>Starts recording into a new mono clip of lengthSec seconds at frequency Hz.</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (!IsDevice(deviceName))
            {
                Debug.LogError("Microphone device not found: " + deviceName);
                return null;
            }
            if (lengthSec <= 0 || frequency <= 0)
            {
                Debug.LogError("Microphone.Start needs a positive length and frequency");
                return null;
            }
            End(deviceName);
            AudioClip clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            Recording rec = new Recording();
            rec.clip = clip;
            rec.loop = loop;
            rec.frequency = frequency;
            rec.lengthSamples = lengthSec * frequency;
            rec.startTime = Time.realtimeSinceStartup;
            rec.sound = LoadSound();
            s_Recording = rec;
            clip.m_BeforeRead = rec.Pump;
            return clip;
        }

        public static void End(string deviceName)
        {
            if (!IsDevice(deviceName) || s_Recording == null)
            {
                return;
            }
            Recording rec = s_Recording;
            rec.Pump();
            rec.clip.m_BeforeRead = null;
            s_Recording = null;
        }

        public static bool IsRecording(string deviceName)
        {
            if (!IsDevice(deviceName) || s_Recording == null)
            {
                return false;
            }
            s_Recording.Pump();
            return !s_Recording.finished;
        }

        /// <summary>The sample frame of the clip that the recording writes next (0 when not recording).</summary>
        public static int GetPosition(string deviceName)
        {
            if (!IsRecording(deviceName))
            {
                return 0;
            }
            return (int)(s_Recording.written % s_Recording.lengthSamples);
        }

        /// <summary>Host API: stops any recording (for a new world).</summary>
        internal static void Reset()
        {
            if (s_Recording != null)
            {
                s_Recording.clip.m_BeforeRead = null;
            }
            s_Recording = null;
        }

        private static bool IsDevice(string deviceName)
        {
            return string.IsNullOrEmpty(deviceName) || deviceName == DeviceName;
        }

        private static WavSound LoadSound()
        {
            string path = WavFilePath;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            DateTime stamp = File.GetLastWriteTimeUtc(path);
            if (s_CachedSound == null || s_CachedPath != path || s_CachedStamp != stamp)
            {
                s_CachedSound = WavSound.Read(path);
                s_CachedPath = path;
                s_CachedStamp = stamp;
            }
            return s_CachedSound;
        }

        private sealed class Recording
        {
            public AudioClip clip;
            public bool loop;
            public int frequency;
            public int lengthSamples;
            public float startTime;
            public WavSound sound;
            public long written;
            public bool finished;

            /// <summary>Writes the frames heard since the last call, up to the simulated clock's now.</summary>
            public void Pump()
            {
                if (finished)
                {
                    return;
                }
                float now = Time.realtimeSinceStartup;
                if (now < startTime)
                {
                    // The clock went back (a new world): carry on from here.
                    startTime = now - (float)written / frequency;
                }
                long total = (long)((double)(now - startTime) * frequency);
                if (!loop && total >= lengthSamples)
                {
                    total = lengthSamples;
                    finished = true;
                }
                if (total - written > lengthSamples)
                {
                    written = total - lengthSamples;
                }
                for (long f = written; f < total; f++)
                {
                    clip.WriteFrame((int)(f % lengthSamples), sound == null ? 0f : sound.SampleAt(f, frequency));
                }
                if (total > written)
                {
                    written = total;
                }
            }
        }

        /// <summary>A WAV file's samples, mixed to mono floats in [-1, 1].</summary>
        private sealed class WavSound
        {
            private float[] m_Mono;
            private int m_Rate;

            /// <summary>The file's sample at the moment of frame f of a recording at frequency Hz; 0 past its end.</summary>
            public float SampleAt(long frame, int frequency)
            {
                long index = frame * m_Rate / frequency;
                return index < m_Mono.Length ? m_Mono[index] : 0f;
            }

            public static WavSound Read(string path)
            {
                byte[] bytes = File.ReadAllBytes(path);
                if (bytes.Length < 12 || Tag(bytes, 0) != "RIFF" || Tag(bytes, 8) != "WAVE")
                {
                    throw new InvalidDataException("Not a RIFF/WAVE file: " + path);
                }
                int channels = 0;
                int rate = 0;
                int bits = 0;
                int format = 0;
                int dataStart = -1;
                int dataLength = 0;
                int pos = 12;
                while (pos + 8 <= bytes.Length)
                {
                    string id = Tag(bytes, pos);
                    int size = BitConverter.ToInt32(bytes, pos + 4);
                    int body = pos + 8;
                    if (size < 0 || body + size > bytes.Length)
                    {
                        size = bytes.Length - body;
                    }
                    if (id == "fmt " && size >= 16)
                    {
                        format = BitConverter.ToUInt16(bytes, body);
                        channels = BitConverter.ToUInt16(bytes, body + 2);
                        rate = BitConverter.ToInt32(bytes, body + 4);
                        bits = BitConverter.ToUInt16(bytes, body + 14);
                    }
                    else if (id == "data")
                    {
                        dataStart = body;
                        dataLength = size;
                    }
                    pos = body + size + (size & 1);
                }
                if ((format != 1 && format != 0xFFFE) || bits != 16 || channels < 1 || channels > 2 || rate <= 0 || dataStart < 0)
                {
                    throw new InvalidDataException("Only 16-bit PCM mono or stereo WAV files are read: " + path);
                }
                int frames = dataLength / (2 * channels);
                float[] mono = new float[frames];
                for (int i = 0; i < frames; i++)
                {
                    float sum = 0f;
                    for (int c = 0; c < channels; c++)
                    {
                        sum += BitConverter.ToInt16(bytes, dataStart + (i * channels + c) * 2) / 32768f;
                    }
                    mono[i] = sum / channels;
                }
                WavSound sound = new WavSound();
                sound.m_Mono = mono;
                sound.m_Rate = rate;
                return sound;
            }

            private static string Tag(byte[] bytes, int at)
            {
                return System.Text.Encoding.ASCII.GetString(bytes, at, 4);
            }
        }
    }
}
