// Stand-in for UnityEngine (Unity engine): audio sources, clips, the listener and the microphone.
// Nothing is heard. Clips keep a float sample buffer; a playing source advances its time with the
// engine clock; the microphone records the samples a test or host feeds it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21 }
    public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

    /// <summary>Stand-in clip: a float sample buffer (interleaved by channel).</summary>
    public sealed class AudioClip : Object
    {
        float[] m_data = new float[0];
        int m_samples;
        int m_channels = 1;
        int m_frequency = 44100;

        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);

        public int samples { get { return m_samples; } }
        public int channels { get { return m_channels; } }
        public int frequency { get { return m_frequency; } }
        public float length { get { return m_frequency > 0 ? (float)m_samples / m_frequency : 0f; } }
        public bool isReadyToPlay { get { return true; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.m_samples = Math.Max(0, lengthSamples);
            c.m_channels = Math.Max(1, channels);
            c.m_frequency = frequency;
            c.m_data = new float[c.m_samples * c.m_channels];
            return c;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, false, stream);
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback)
        {
            return Create(name, lengthSamples, channels, frequency, _3D, stream);
        }

        /// <summary>Copies samples from offsetSamples on, wrapping around the end like a looping clip.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            return CopySamples(data, offsetSamples, true);
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            return CopySamples(data, offsetSamples, false);
        }

        // Copies between data and the clip's samples from offsetSamples on (wrapping around the end),
        // into data when toData, else into the clip.
        bool CopySamples(float[] data, int offsetSamples, bool toData)
        {
            if (data == null || m_data.Length == 0)
                return false;
            int start = offsetSamples * m_channels;
            for (int i = 0; i < data.Length; i++)
            {
                int k = (start + i) % m_data.Length;
                if (k < 0) k += m_data.Length;
                if (toData) data[i] = m_data[k];
                else m_data[k] = data[i];
            }
            return true;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
        public AudioVelocityUpdateMode velocityUpdateMode = AudioVelocityUpdateMode.Auto;
    }

    /// <summary>Stand-in source: keeps its settings and its play state.</summary>
    public class AudioSource : Behaviour
    {
        bool m_playing;
        bool m_paused;
        float m_time;

        /// <summary>Clips given to PlayOneShot, in order (for tests).</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool ignoreListenerVolume;
        public bool ignoreListenerPause;
        public bool bypassEffects;
        public bool bypassListenerEffects;
        public bool bypassReverbZones;
        public int priority = 128;
        public float spatialBlend;
        public float panStereo;
        public float pan;
        public float panLevel = 1f;
        public float spread;
        public float dopplerLevel = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

        float m_stamp;

        // The play position follows the engine clock; a clip that does not loop stops at its end.
        void Sync()
        {
            float now = Time.time;
            float dt = now - m_stamp;
            m_stamp = now;
            if (!m_playing || dt <= 0f)
                return;
            m_time += dt * pitch;
            if (clip != null && m_time >= clip.length)
            {
                if (loop && clip.length > 0f)
                    m_time %= clip.length;
                else
                {
                    m_playing = false;
                    m_time = 0f;
                }
            }
        }

        public bool isPlaying
        {
            get { Sync(); return m_playing; }
        }

        public float time
        {
            get { Sync(); return m_time; }
            set { Sync(); m_time = Math.Max(0f, value); }
        }

        public int timeSamples
        {
            get { return clip != null ? (int)(m_time * clip.frequency) : 0; }
            set { m_time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }
        }

        public void Play() { Sync(); m_playing = clip != null; m_paused = false; m_time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { m_playing = false; m_paused = false; m_time = 0f; }
        public void Pause() { Sync(); if (m_playing) { m_playing = false; m_paused = true; } }
        public void UnPause() { Sync(); if (m_paused) { m_playing = true; m_paused = false; } }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    /// <summary>
    /// Stand-in microphone: one device named "Stand-in Microphone". Start returns a clip that records
    /// what FeedSamples is given, written at the recording position (wrapping when looping), and null
    /// for another device name.
    /// </summary>
    public sealed class Microphone
    {
        const string DeviceName = "Stand-in Microphone";
        static AudioClip s_clip;
        static bool s_recording;
        static bool s_loop;
        static int s_position;

        public static string[] devices { get { return new string[] { DeviceName }; } }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (deviceName != null && deviceName != DeviceName)
                return null;
            if (frequency <= 0)
                frequency = 44100;
            s_clip = AudioClip.Create("Microphone", Math.Max(1, lengthSec) * frequency, 1, frequency, false, false);
            s_loop = loop;
            s_position = 0;
            s_recording = true;
            return s_clip;
        }

        public static void End(string deviceName)
        {
            s_recording = false;
        }

        public static bool IsRecording(string deviceName) { return s_recording; }

        public static int GetPosition(string deviceName) { return s_recording ? s_position : 0; }

        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
        {
            minFreq = 0;
            maxFreq = 0;
        }

        /// <summary>Appends recorded samples to the recording clip (test/host side of the stand-in).</summary>
        public static void FeedSamples(float[] samples)
        {
            if (!s_recording || s_clip == null || samples == null)
                return;
            int total = s_clip.samples;
            int n = samples.Length;
            if (!s_loop)
                n = Math.Min(n, total - s_position);
            if (n <= 0)
            {
                s_recording = false;
                return;
            }
            float[] part = new float[n];
            Array.Copy(samples, part, n);
            s_clip.SetData(part, s_position);
            s_position += n;
            if (s_position >= total)
            {
                if (s_loop)
                    s_position %= total;
                else
                {
                    s_position = total;
                    s_recording = false;
                }
            }
        }
    }
}
