/*
 * Plays one-shot sounds on pooled objects, crossfades music between two looping sources, and
 * drives mixer volumes from UI sliders. PlayMusic only fills a two-slot queue (queueMusic, then
 * nextMusic). Update then fades musicA out and musicB in over 1/musicTransition seconds of
 * unscaled time, swaps the two sources and shifts the queue forward. A second manager passes its
 * sliders to the first instance and returns before creating any sources. The two music sources and
 * the queued clips are static, so every instance shares them and only the first one drives them.
 */
using System.Collections.Generic; // Needed for generic lists 
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace SylaLio
{
    public class AudioManager : Singleton<AudioManager>
    {
        /// <summary>
        /// musicA is the source being heard and musicB the one fading in. They trade places at the
        /// end of each crossfade.
        /// </summary>
        static AudioSource musicA,musicB;

        /// <summary>
        /// Enabled while the application is unfocused or paused, and disabled again when focus
        /// returns.
        /// </summary>
        public Behaviour onFocus;

        public AudioSource audioSoundsSetup;
        bool isA = false;

        public AudioMixerGroup musicGroup;

        // Will be used to switch between songs when there are more than 1 song in the playlist 
        static AudioClip queueMusic, nextMusic;

        /// <summary>
        /// Unscaled time at which the current crossfade started. While nothing is queued it is
        /// reset every frame, so a new fade starts from zero progress.
        /// </summary>
        public float t  = 0;

        /// <summary>
        /// Fade speed: progress is elapsed seconds times this value, so 2 finishes a crossfade in
        /// 0.5 s and 0.5 takes 2 s.
        /// </summary>
        public float musicTransition = 1;
        /// <summary>
        /// Target volume of the clip in queueMusic. nextVolume belongs to nextMusic, and
        /// currentVolume is the level musicA fades down from.
        /// </summary>
        public float queueVolume = 1;
        public float nextVolume = 1;
        public float currentVolume = 1;

        public List<AudioSlider> audioParamsSliders;

        public AudioMixer defaultMixer;
        public AudioMixerGroup defaultSoundMixerGroup;

        public string defaultParam = "GlobalVolume";
        public string namedPatern = "{0}Volume";

        /// <summary>
        /// Decibel end points: -80 for silence and 0 for full level, used by both SetMixerIntensity
        /// overloads.
        /// </summary>
        const float muted = -80f;
        const float heard = 0f;
        protected override void Awake()
        {
            base.Awake();

            // A duplicate manager hands its sliders to the existing one so they still control the
            // mixer, then stops here. This keeps a single pair of music sources.
            if(Instance != this)
            {
                Instance.AddSlider(audioParamsSliders);
                return;
            }
            else 
            {
                foreach (AudioSlider item in audioParamsSliders)
                {
                    if(item.slider)
                    {
                        // Match is also called once with the slider's current value, so the mixer
                        // matches the slider from the start and not only after the first change.
                        item.slider.onValueChanged.AddListener(item.Match);
                        item.Match(item.slider.value);
                    }
                }
            }

            // Both music sources start silent and stopped. Update raises their volumes during a
            // crossfade.
            musicA = gameObject.AddComponent<AudioSource>();
            musicA.outputAudioMixerGroup = musicGroup;
            musicA.playOnAwake = false;
            musicA.loop = true;
            musicA.volume = 0;
        
            if (musicA.isPlaying) musicA.Stop();

            musicB = gameObject.AddComponent<AudioSource>();
            musicB.outputAudioMixerGroup = musicGroup;
            musicB.playOnAwake = false;
            musicB.loop = true;
            musicB.volume = 0;

            if (musicB.isPlaying) musicB.Stop();

            t = Time.unscaledTime;
        }

        void OnApplicationFocus(bool hasFocus)
        {
            onFocus.enabled = !hasFocus;
        }

        void OnApplicationPause(bool pauseStatus)
        {
            onFocus.enabled = pauseStatus;
        }

        /// <summary>
        /// Appends the sliders of a duplicate manager and wires them the same way Awake wires this
        /// manager's own sliders.
        /// </summary>
        private void AddSlider(List<AudioSlider> s)
        {
            audioParamsSliders.AddRange(s);

            foreach (AudioSlider item in s)
            {
                if (item.slider)
                {
                    item.slider.onValueChanged.AddListener(item.Match);
                    item.Match(item.slider.value);
                }
            }
        }

        /// <summary>
        /// Getter gives the template object holding audioSoundsSetup, or null. Setter adds a Follow
        /// and an AudioSource to the given object and stores that source as the template.
        /// </summary>
        static GameObject soundTemplate
        {
            get 
            {
                if(!Instance.audioSoundsSetup)
                    return null;
                return Instance.audioSoundsSetup.gameObject;
            }
            set
            {
                value.AddComponent<Follow>();
                Instance.audioSoundsSetup = value.AddComponent<AudioSource>();
            }
        }

        // used for sound signal pooling
        static GameObject reference
        {
            // The first request creates a "SoundEvent" object through the setter. Later calls
            // reuse that object as the pool prefab.
            get 
            {
                if(soundTemplate)
                    return soundTemplate;
                else 
                    return soundTemplate = new GameObject("SoundEvent");
            }
        }

        /// reuse audio configurations
        /// playsound and music with setups already loaded
        ///
        /// <param name="sound"></param>
        /// <param name="volume"></param>
        public static AudioSource PlaySound(AudioClip sound, float volume = 1, System.Nullable<Vector3> pos =null  )
        {
            // Neither this overload nor the next one takes an object, so the sound plays at pos,
            // or else at the manager's position.
            return PlaySound(sound, (GameObject)null, (AudioMixerGroup)null, volume, pos);
        }

        /// 
        /// <param name="sound"></param>
        /// <param name="soundGroup"></param>
        /// <param name="volume"></param>
        public static AudioSource PlaySound(AudioClip sound, AudioMixerGroup soundGroup, float volume = 1, System.Nullable<Vector3> pos =null)
        {
            return PlaySound(sound, (GameObject)null, soundGroup, volume, pos);

        }

        /// Recycled sounds
        ///
        /// <param name="sound"></param>
        /// <param name="go"></param>
        /// <param name="soundGroup"></param>
        /// <param name="volume"></param>
        public static AudioSource PlaySound(AudioClip sound, GameObject go, AudioMixerGroup soundGroup, float volume = 1, System.Nullable<Vector3> pos = null)
        {
            // The pool is keyed by the template's name. An inactive copy is reactivated, and a new
            // one is instantiated only when none is free.
            AudioSource a = PoolManager.GetInstance(reference).GetComponent<AudioSource>();
            a.volume = volume;
            // A null group falls back to defaultSoundMixerGroup.
            a.outputAudioMixerGroup = soundGroup ?? Instance.defaultSoundMixerGroup;
            a.clip = sound;
            a.Play();
            // Position priority: the explicit pos, then the given object's position, then the
            // manager's position.
            a.transform.position = pos ?? ((go) ? go.transform.position : Instance.transform.position);
            // The delay given is the clip length plus one frame. The pool only hands the object
            // out again once it is inactive.
            a.gameObject.SetActive(false, sound.length + Time.deltaTime);

            // A reused object may still hold an earlier target, so followed is set to go or
            // cleared every time.
            Follow f = a.GetComponent<Follow>();
            if (f != null && go)
            {
                f.followed = go.transform;
                return a;
            } 
            else if(f != null)
            {
                f.followed = null;
                return a;
            }
            return a;
        }

        public static void PlayMusic(AudioClip music, float volume = 1)
        {
            // A request is ignored when the clip is already the last one waiting, or the only one
            // queued, or already playing with nothing queued. Example: musicA plays X and the
            // queue is empty, so PlayMusic(X) returns here.
            if (nextMusic == music)
                return;
            else if (nextMusic == null && queueMusic == music)
                return;
            else if (queueMusic == null && nextMusic == null && currentMusic == music)
                return;

            // Fills the first empty slot. When both slots are full, nextMusic is overwritten: with
            // A queued and B next, a request for C replaces B.
            if (!queueMusic)
            {
                queueMusic = music;
                Instance.queueVolume = volume;
            }
            else
            {
                nextMusic = music;
                Instance.nextVolume = volume;
            }
            
        }

        /// <summary>
        /// The audible clip, since musicA always holds the song being heard between fades.
        /// </summary>
        static AudioClip currentMusic
        {
            get 
            {
                return musicA.clip;
            }
        }

        // Runs once per frame
        void Update()
        {
            // The sources and the queue are shared: only the first manager drives them.
            if (Instance != this) return;
            // Runs a crossfade whenever either queue slot holds a clip.
            if (queueMusic != null || nextMusic != null)
            {
                // If only nextMusic is set, it moves up so the fade always reads queueMusic.
                if(queueMusic == null)
                {
                    queueMusic = nextMusic;
                    nextMusic = null;
                }

                // An empty musicB means this fade has not started yet, so the queued clip is
                // loaded and started once.
                if(musicB.clip == null)
                {
                    musicB.clip = queueMusic;
                    musicB.Play();
                }

                // With musicTransition 1, a fade that began 0.5 s ago gives i = 0.5, and i reaches
                // 1 after one second.
                float i = (Time.unscaledTime - t) * musicTransition;

                musicA.volume = Mathf.Lerp(currentVolume, 0, Easer.Ease(i, EaseFunc.Log, EaseType.In));
                musicB.volume = Mathf.Lerp(0, queueVolume, Easer.Ease(i, EaseFunc.Log, EaseType.Out));

                // At the end, musicA is stopped and emptied, and the sources are swapped so the
                // new song becomes musicA at its target volume. The queue then shifts forward, and
                // t is reset so a following clip fades from zero.
                if(i >= 1)
                {
                    musicA.Stop();
                    musicA.clip = null;
                    AudioSource tmp = musicB;
                    musicB = musicA;
                    musicA = tmp;
                    currentVolume = queueVolume;
                    queueMusic = nextMusic;
                    queueVolume = nextVolume;
                    nextMusic = null;
                    nextVolume = 1;
                    t = Time.unscaledTime;
                };
            }
            else
            {
                t = Time.unscaledTime;
            }
        }

        ///
        /// <param name="intensity"></param>
        /// <param name="g"></param>
        /// <param name="param"></param>
        /// <param name="log"></param>
        public void SetMixerIntensity(float intensity, AudioMixerGroup g, string param, bool log)
        {
            // Intensity 0 or below mutes (-80 dB). In log mode the value is 20·log10(intensity): 1
            // gives 0 dB, 0.5 about -6 dB, and 2 about +6 dB. Otherwise intensity, the 0..1 range
            // and the -80..0 range go to maths.RemapClamped.
            if(intensity <= 0)
            {
                g.audioMixer.SetFloat(param, muted);
                return;
            }
            if(log)
            {
                g.audioMixer.SetFloat(param, Mathf.Log10(intensity) * 20f);
                return;
            }
            g.audioMixer.SetFloat(param, maths.RemapClamped(intensity,0,1f, muted, heard));
        }

        ///
        /// <param name="intensity"></param>
        /// <param name="a"></param>
        /// <param name="param"></param>
        /// <param name="log"></param>
        public void SetMixerIntensity(float intensity, AudioMixer a, string param, bool log)
        {
            // Same three cases as the group overload, applied straight to a mixer.
            if(intensity <= 0)
            {
                a.SetFloat(param, muted);
                return;
            }
            if(log)
            {
                a.SetFloat(param, Mathf.Log10(intensity) * 20f);
                return;
            }
            a.SetFloat(param, maths.RemapClamped(intensity,0,1f, muted, heard));
        }
    }

    /// <summary>
    /// Links a UI slider to an exposed mixer parameter. Match forwards the slider value to the
    /// manager, does nothing when no group is set, and logCurve picks the decibel curve.
    /// </summary>
    [System.Serializable]
    public struct AudioSlider
    {
        public Slider slider;
        public AudioMixerGroup g;
        public string paramName;
        public bool logCurve;
        public void Match(float f)
        {
            Debug.Log($"Matching slider : {paramName} -> {f}, {g}");
            if(g)
            {
                AudioManager.Instance.SetMixerIntensity(f, g, paramName, logCurve);
            }
        }
    }
}
