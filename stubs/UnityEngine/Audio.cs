// Part of the engine stand-in: audio clips, sources and mixers (state and timing only; no sound).
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int samples;
        int frequency;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip { samples = lengthSamples, frequency = frequency };
            clip.name = name;
            return clip;
        }

        // Seconds: samples per channel over the sample rate.
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
    }

    public class AudioBehaviour : Behaviour
    {
    }

    // Playing is computed from the clock: Play starts clip.length seconds of play (unscaled frame
    // time, as audio ignores Time.timeScale); a looping source plays until stopped.
    public sealed class AudioSource : AudioBehaviour
    {
        [SerializeField] AudioClip m_audioClip;
        [SerializeField] AudioMixerGroup m_OutputAudioMixerGroup;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        bool playing;
        float startTime;

        public AudioClip clip { get { return m_audioClip; } set { m_audioClip = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return m_OutputAudioMixerGroup; } set { m_OutputAudioMixerGroup = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        // A disabled or inactive source plays nothing.
        public bool isPlaying
        {
            get
            {
                if (!playing || m_audioClip == null || !isActiveAndEnabled) return false;
                return m_Loop || Time.unscaledTime - startTime < m_audioClip.length;
            }
        }

        public void Play()
        {
            playing = m_audioClip != null;
            startTime = Time.unscaledTime;
        }

        public void Stop() { playing = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        // Stand-in only (Unity's mixers are assets): a mixer exposing these parameters, each at 0.
        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string p in exposedParameters) exposed[p] = 0f;
        }

        // False when the parameter is not exposed.
        public bool SetFloat(string name, float value)
        {
            if (name == null || !exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            value = 0f;
            return name != null && exposed.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        readonly AudioMixer mixer;

        // Stand-in only (Unity's groups live in a mixer asset): a group of that mixer.
        public AudioMixerGroup(AudioMixer audioMixer, string name)
        {
            mixer = audioMixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get { return mixer; } }
    }
}
