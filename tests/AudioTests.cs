using System;
using System.Linq;
using SylaLio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace SylaLio.Tests
{
    public class AudioTests : IDisposable
    {
        public AudioTests() { EngineLoop.Reset(); }

        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>
        /// The sample count is seconds × 44100, truncated to an int, so Clip("beep", 0.5f) gives
        /// 22050 samples on one channel: half a second of audio, which the 0.55 s and 0.6 s runs
        /// below outlast.
        /// </summary>
        static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

        // Fields are set before Awake, as the inspector would.
        static AudioManager Manager(params AudioSlider[] sliders)
        {
            var go = new GameObject("Audio");
            go.SetActive(false);
            var manager = go.AddComponent<AudioManager>();
            manager.audioParamsSliders.AddRange(sliders);
            manager.defaultSoundMixerGroup = new AudioMixerGroup(new AudioMixer(), "Sfx");
            // The manager's Awake sees the sliders and mixer group only because the object is
            // activated after they are set; AddComponent on an active object would run Awake at
            // once.
            go.SetActive(true);
            return manager;
        }

        static AudioSource Source(Component holder, AudioClip clip)
        {
            // SingleOrDefault gives null when no source on the holder has that clip and throws
            // when two do, so each lookup also checks that a clip sits on at most one of the
            // holder's sources.
            return holder.GetComponents<AudioSource>().SingleOrDefault(s => s.clip == clip);
        }

        static AudioSource PooledSource(AudioClip clip)
        {
            // Searches every AudioSource in the scene, since pooled copies live outside the
            // manager; Single throws unless exactly one has the clip.
            return UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.clip == clip);
        }

        static AudioSlider Slider(AudioMixerGroup group, string param, bool log, float value)
        {
            var slider = new GameObject("Slider").AddComponent<Slider>();
            // With minValue -1 and the default maxValue of 1, the 0 to 1 values passed in are
            // stored unclamped.
            slider.minValue = -1;
            slider.value = value;
            return new AudioSlider { slider = slider, g = group, paramName = param, logCurve = log };
        }

        static float Param(AudioMixer mixer, string name)
        {
            // Fails the test, rather than returning 0, when the mixer has no parameter of that
            // name.
            Assert.True(mixer.GetFloat(name, out float value));
            return value;
        }

        [Fact]
        public void MusicFadesInThenCrossfadesToTheNextClip()
        {
            AudioManager manager = Manager();
            AudioClip first = Clip("first", 10), second = Clip("second", 10);
            AudioManager.PlayMusic(first, 0.8f);
            // 1.1 s outlasts the one-second fade-in, so the clip has reached its full 0.8.
            EngineLoop.Run(1.1f);
            Assert.True(Source(manager, first).isPlaying);
            Assert.Equal(0.8f, Source(manager, first).volume, 3);

            AudioManager.PlayMusic(second, 0.5f);
            Time.timeScale = 0; // the fade runs on unscaled time
            EngineLoop.Run(0.5f);
            // Half way: Log Out is log10(1 + 9 * 0.5) for the new clip, and the old one keeps 1 - Log In of it.
            float half = Mathf.Log10(5.5f);
            // log10(5.5) ≈ 0.740, so the new clip sits near 0.370 and the old one near 0.592,
            // checked to two decimals.
            Assert.Equal(0.5f * half, Source(manager, second).volume, 2);
            Assert.Equal(0.8f * half, Source(manager, first).volume, 2);

            // Another 0.6 s ends the crossfade: the old source stops and its clip is cleared,
            // which is why the null lookup finds it.
            EngineLoop.Run(0.6f);
            AudioSource old = Source(manager, null);
            Assert.False(old.isPlaying);
            Assert.True(Source(manager, second).isPlaying);
            Assert.Equal(0.5f, Source(manager, second).volume, 3);
        }

        [Fact]
        public void MusicIgnoresRepeatsKeepsTheLatestWaitingClipAndFollowsFocus()
        {
            AudioManager manager = Manager();
            manager.musicTransition = 2; // half-second fades
            manager.onFocus = manager.gameObject.AddComponent<Follow>();
            AudioClip a = Clip("a", 10), b = Clip("b", 10), c = Clip("c", 10), d = Clip("d", 10);

            AudioManager.PlayMusic(a);
            EngineLoop.Run(0.6f);
            AudioManager.PlayMusic(a, 0.2f); // already playing
            EngineLoop.Step();
            // The repeat leaves the volume at PlayMusic's default of 1 instead of 0.2, and the
            // second music source stays idle with no clip.
            Assert.Equal(1f, Source(manager, a).volume);
            Assert.NotNull(Source(manager, null));

            AudioManager.PlayMusic(b);
            EngineLoop.Step();
            AudioManager.PlayMusic(b); // already fading in
            EngineLoop.Run(0.6f);
            // After 0.6 s only b and an idle source remain, so the repeated request started no
            // second fade; the ordering puts the null clip last.
            Assert.Equal(new[] { b, null }, manager.GetComponents<AudioSource>().Select(s => s.clip).OrderBy(x => x == null));

            AudioManager.PlayMusic(c);
            EngineLoop.Step();
            // c is mid fade-in here, so d can only wait, and a then takes d's place as the waiting
            // clip.
            AudioManager.PlayMusic(d, 0.3f);
            AudioManager.PlayMusic(a, 0.7f); // replaces d
            // In every one of these frames d is never loaded onto a source; by the end, a has
            // taken over at 0.7 and c is gone.
            for (int i = 0; i < 72; i++)
            {
                EngineLoop.Step();
                Assert.Null(Source(manager, d));
            }
            Assert.True(Source(manager, a).isPlaying);
            Assert.Equal(0.7f, Source(manager, a).volume);
            Assert.Null(Source(manager, c));

            // Losing focus enables onFocus, regaining it disables it, and pausing enables it
            // again.
            EngineLoop.SendToAll("OnApplicationFocus", false);
            Assert.True(manager.onFocus.enabled);
            EngineLoop.SendToAll("OnApplicationFocus", true);
            Assert.False(manager.onFocus.enabled);
            EngineLoop.SendToAll("OnApplicationPause", true);
            Assert.True(manager.onFocus.enabled);
        }

        [Fact]
        public void ASecondManagerHandsItsSlidersToTheFirstAndLeavesTheMusicToIt()
        {
            AudioManager first = Manager();
            var mixer = new AudioMixer("SfxVolume");
            AudioManager second = Manager(Slider(new AudioMixerGroup(mixer, "Sfx"), "SfxVolume", true, 0.5f));

            // The second manager takes no music sources of its own, and its only slider moves to
            // the first manager's list.
            Assert.Empty(second.GetComponents<AudioSource>());
            Assert.Single(first.audioParamsSliders);
            // The slider's 0.5 on a log curve was pushed at once: 20 × log10(0.5) ≈ -6.02 dB;
            // moved to 1 it gives 0 dB, so the handed-over slider still updates the mixer.
            Assert.Equal(-6.02f, Param(mixer, "SfxVolume"), 2);
            first.audioParamsSliders[0].slider.value = 1;
            Assert.Equal(0f, Param(mixer, "SfxVolume"), 3);

            AudioClip song = Clip("song", 10);
            AudioManager.PlayMusic(song, 0.5f);
            EngineLoop.Run(0.5f);
            // The static PlayMusic puts the music on the first manager, at the same half-way
            // volume as in the first test: 0.5 × log10(5.5) ≈ 0.370.
            Assert.Equal(0.5f * Mathf.Log10(5.5f), Source(first, song).volume, 2);
            EngineLoop.Run(0.6f);
        }

        [Fact]
        public void PlaySoundTakesAPooledCopyThatGoesInactiveAfterItsClip()
        {
            AudioManager manager = Manager();
            manager.transform.position = new Vector3(5, 0, 0);
            AudioClip beep = Clip("beep", 0.5f), boop = Clip("boop", 0.5f);

            AudioSource source = AudioManager.PlaySound(beep, 0.7f, new Vector3(1, 2, 3));
            // The first sound builds a setup object named SoundEvent on the manager, carrying a
            // Follow, and the returned copy takes the clip, volume, default group and given point,
            // two levels below an object named POOLS.
            Assert.Equal("SoundEvent", manager.audioSoundsSetup.name);
            Assert.NotNull(manager.audioSoundsSetup.GetComponent<Follow>());
            Assert.Equal(beep, source.clip);
            Assert.Equal(0.7f, source.volume);
            Assert.Equal(manager.defaultSoundMixerGroup, source.outputAudioMixerGroup);
            Assert.True(source.isPlaying);
            Assert.Equal(new Vector3(1, 2, 3), source.transform.position);
            Assert.Equal("POOLS", source.transform.parent.parent.name);

            // 0.55 s outlasts the 0.5 s clip, after which the copy stops and its object is made
            // inactive.
            EngineLoop.Run(0.55f);
            Assert.False(source.gameObject.activeSelf);
            Assert.False(source.isPlaying);

            // The idle copy is handed out again instead of a new one, so the pool still holds one
            // child, and with no position given it plays at the manager's (5, 0, 0).
            Assert.Same(source, AudioManager.PlaySound(boop));
            Assert.Equal(1, source.transform.parent.childCount);
            Assert.True(source.isPlaying);
            Assert.Equal(new Vector3(5, 0, 0), source.transform.position);
        }

        [Fact]
        public void SoundsFollowTheirObjectUseTheirGroupAndPoolUnderThePoolManager()
        {
            AudioManager manager = Manager();
            var pools = new GameObject("Pools").AddComponent<PoolManager>();
            var target = new GameObject("Target");
            target.transform.position = new Vector3(4, 0, 0);
            var music = new AudioMixerGroup(new AudioMixer(), "Music");
            AudioClip beep = Clip("beep", 0.5f);

            // A null group falls back to the manager's default group, while the explicit Music
            // group is kept; with a PoolManager present, both copies share one pool beneath it.
            AudioSource followed = AudioManager.PlaySound(beep, target, null, 0.5f);
            AudioSource grouped = AudioManager.PlaySound(beep, music, 0.3f);
            Assert.NotSame(followed, grouped);
            Assert.Equal(pools.transform, followed.transform.parent.parent);
            Assert.Equal(2, followed.transform.parent.childCount);
            // The followed copy starts at the target's (4, 0, 0), and the grouped one, given no
            // object, starts at the manager.
            Assert.Equal(new Vector3(4, 0, 0), followed.transform.position);
            Assert.Equal(target.transform, followed.GetComponent<Follow>().followed);
            Assert.Equal(manager.defaultSoundMixerGroup, followed.outputAudioMixerGroup);
            Assert.Equal(music, grouped.outputAudioMixerGroup);
            Assert.Equal(manager.transform.position, grouped.transform.position);

            EngineLoop.Run(0.6f);
            Assert.Same(followed, AudioManager.PlaySound(beep)); // the first free copy
            // Reuse clears the Follow target, so the copy no longer tracks the object it last
            // played for.
            Assert.Null(followed.GetComponent<Follow>().followed);

            // As a scene change does, the PoolManager goes with its pools: a new "POOLS" takes over.
            UnityEngine.Object.Destroy(pools.gameObject);
            // Object.Destroy in Unity takes effect after the current frame, so a Step runs before
            // the next request.
            EngineLoop.Step();
            AudioSource fresh = AudioManager.PlaySound(beep);
            Assert.True(fresh.isPlaying);
            Assert.Equal("POOLS", fresh.transform.parent.parent.name);
        }

        [Fact]
        public void AudioOnEnableAndOnDisablePlayTheirClips()
        {
            AudioManager manager = Manager();
            AudioClip beep = Clip("beep", 5), song = Clip("song", 10);
            var door = new GameObject("Door");
            // The door stays inactive while its components are set up, so AudioOnEnable first runs
            // on activation, with clip, followMe and volume already in place.
            door.SetActive(false);
            door.transform.position = new Vector3(2, 0, 0);
            var onEnable = door.AddComponent<AudioOnEnable>();
            onEnable.clip = beep;
            onEnable.followMe = true;
            onEnable.volume = 0.4f;
            var onDisable = door.AddComponent<AudioOnDisable>();
            onDisable.clip = song;
            onDisable.isMusic = true;
            onDisable.volume = 0.6f;

            door.SetActive(true);
            AudioSource sound = PooledSource(beep);
            Assert.True(sound.isPlaying);
            Assert.Equal(0.4f, sound.volume);
            Assert.Equal(door.transform, sound.GetComponent<Follow>().followed);
            Assert.Equal(new Vector3(2, 0, 0), sound.transform.position);

            door.SetActive(false);
            // Disabling the door requests song as music; 1.1 s covers the one-second fade-in to
            // the full 0.6.
            EngineLoop.Run(1.1f);
            Assert.True(Source(manager, song).isPlaying);
            Assert.Equal(0.6f, Source(manager, song).volume);

            // Without followMe, a sound plays at the manager.
            onDisable.isMusic = false;
            onDisable.clip = beep;
            manager.transform.position = new Vector3(0, 3, 0);
            // Re-enabling also replays the AudioOnEnable beep at 0.4, and the first beep, 5 s
            // long, has had only 1.1 s, so the lookup below picks the copy by its volume of 0.6.
            door.SetActive(true);
            door.SetActive(false);
            AudioSource atManager = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.clip == beep && s.volume == 0.6f);
            Assert.Equal(new Vector3(0, 3, 0), atManager.transform.position);
            // Without followMe, the copy's Follow is left with no target.
            Assert.Null(atManager.GetComponent<Follow>().followed);
        }

        [Fact]
        public void ASliderPushesItsValueAtStartAndOnChange()
        {
            var mixer = new AudioMixer("MusicVolume");
            AudioSlider music = Slider(new AudioMixerGroup(mixer, "Music"), "MusicVolume", true, 0.5f);
            Manager(music);
            // The slider value was pushed when the manager woke and is pushed again on each
            // change, as with the handed-over slider above.
            Assert.Equal(-6.02f, Param(mixer, "MusicVolume"), 2);
            music.slider.value = 1;
            Assert.Equal(0f, Param(mixer, "MusicVolume"), 3);
        }

        [Theory]
        [InlineData(0.5f, false, -40f)]
        [InlineData(0f, true, -80f)]
        public void MixerIntensityMapsToDecibelsAndAGrouplessSliderDoesNothing(float value, bool log, float expected)
        {
            var mixer = new AudioMixer("P");
            // The groupless slider comes first: the grouped one must still be pushed.
            AudioManager manager = Manager(Slider(null, "P", log, value), Slider(new AudioMixerGroup(mixer, "G"), "P", log, value));
            Assert.Equal(expected, Param(mixer, "P"), 3);
            // The manager still set up its two music sources, so the groupless slider did not cut
            // its setup short.
            Assert.Equal(2, manager.GetComponents<AudioSource>().Length);

            var other = new AudioMixer("P");
            // SetMixerIntensity can also be called directly on any mixer and uses the same
            // mapping.
            manager.SetMixerIntensity(value, other, "P", log);
            Assert.Equal(expected, Param(other, "P"), 3);
        }
    }
}
