/*
 * Runs the loop of takes. One PlayerReplay at a time follows the live PlayerInput while the shared
 * clock counts up. At maxTime or on RollBack, the clock rewinds to zero, the player glides to the
 * next replayer, and control switches to it. Recordings are kept in start order, and Update
 * replays every recording except the live one at the shared time. It also fires event frames
 * crossed since the last frame and blinks the materials and UI near the end. Replayers register
 * through AddReplay before EnterGame picks the first take, and RegisterKeyFrame always appends to
 * the newest recording.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using System.Threading.Tasks;
using MilkShake;
using UnityEngine.UI;

namespace SylaLio
{
    public class ReplayManager : Singleton<ReplayManager>
    {
        public UnityEvent onRollbackLocal = new UnityEvent();
        public static PlayerReplay currentReplayer;
        /// <summary>
        /// Holds recordings in the order they were started. The last entry is the live one.
        /// SwitchNextReplayer drops entry 0 once every active replayer has a recording.
        /// </summary>
        private static List<KeyValuePair<PlayerReplay, List<KeyFrame>>> frames = new List<KeyValuePair<PlayerReplay, List<KeyFrame>>>();
        /// <summary>
        /// Holds event frames per replayer. They are cleared when that replayer is re-recorded and
        /// dropped by RemoveReplay.
        /// </summary>
        private static Dictionary<PlayerReplay, List<EventFrame>> events = new Dictionary<PlayerReplay, List<EventFrame>>();
        public static List<PlayerReplay> activeReplays = new List<PlayerReplay>();
        public static UnityEvent onRollback = new UnityEvent();
        /// <summary>
        /// Returns the replayer after the current one, wrapping to the first. For example, with [A,
        /// B, C], current B gives C. Current C, or a current that is not in the list, gives A. An
        /// empty list gives null.
        /// </summary>
        public static PlayerReplay nexReplayer
        {
            get
            {
                for (int i = 0; i < activeReplays.Count - 1; i++)
                {
                    if (activeReplays[i] == currentReplayer)
                    {
                        return activeReplays[i + 1];
                    }
                }

                if (activeReplays.Count > 0)
                {
                    return activeReplays[0];
                }

                return null;
            }
        }
        public AudioSource source;
        public AudioSource continuousSound;
        public List<AudioClip> clips;
        public GameObject inGameUI;
        public GameObject menuUI;
        public GameObject endingUI;
        bool isInGame;

        /// <summary>
        /// Update sets this on each frame the clock advances, and Rollback and EndGame clear it.
        /// PlayerInput and PlayerActor move and record only while it is true.
        /// </summary>
        public static bool countingTime = false;
        /// <summary>
        /// Stays true for the whole rewind. Doors and transform movers snap instead of animating
        /// while it holds.
        /// </summary>
        public static bool rollingBack = false;

        /// <summary>
        /// Shared clock in seconds since the current take began. Every key and event frame is
        /// stamped with it, and replay looks frames up by it.
        /// </summary>
        public float time;
        public ShakePreset onRollbackShake;
        public ShakePreset onSyncShake;
        public PostProcessVolume standardVolume;
        public PostProcessVolume rollbackVolume;
        public ScriptableGameParameter sp;
        public FillByCount image;
        /// <summary>
        /// False from Rollback until SwitchNextReplayer. While false the clock stays still, and the
        /// live replayer is replayed from its recording like the others.
        /// </summary>
        bool inited;
        public Material paletteOn;
        public Material paletteOff;
        public Color cOn;
        public Color cOff;
        public Transform canvas;

        void Start()
        {
            menuUI.SetActive(true);
            inGameUI.SetActive(false);
            endingUI.SetActive(false);
        }

        public void EnterGame()
        {
            isInGame = true;
            menuUI.SetActive(false);
            inGameUI.SetActive(true);
            // Picks the first replayer and seeds its recording, which lets Update start the clock.
            SwitchNextReplayer();
            endingUI.SetActive(false);
        }
        public void Exit()
        {
            isInGame = false;
            menuUI.SetActive(true);
            inGameUI.SetActive(false);
            endingUI.SetActive(false);
        }

        public void EndGame()
        {
            isInGame = false;
            countingTime = false;
            menuUI.SetActive(false);
            inGameUI.SetActive(false);
            endingUI.SetActive(true);
        }

        public void Quit()
        {
            Application.Quit();
        }

        void PlayRandomRollbackSound()
        {
            if (!source || clips.Count == 0)
            {
                return;
            }
            source.clip = clips.GetRandom();
            source.Play();
        }


        /// <summary>
        /// Called from PlayerReplay.OnEnable. An event list is created only once per replayer, so
        /// re-enabling keeps its existing entries.
        /// </summary>
        public static void AddReplay(PlayerReplay replay)
        {
            activeReplays.Add(replay);
            if (!events.ContainsKey(replay))
            {
                events.Add(replay, new List<EventFrame>());
            }
        }

        /// <summary>
        /// Removes only the first recording found for the replayer. A second call, as Deactivate
        /// followed by OnDisable makes, finds nothing left and changes nothing.
        /// </summary>
        public static void RemoveReplay(PlayerReplay replay)
        {
            if (activeReplays.Contains(replay))
            {
                activeReplays.Remove(replay);
            }
            if (events.ContainsKey(replay))
            {
                events.Remove(replay);
            }
            for (int i = 0; i < frames.Count; i++)
            {
                if (frames[i].Key == replay)
                {
                    frames.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Appends to the newest recording, so SwitchNextReplayer must have run at least once.
        /// </summary>
        public static void RegisterKeyFrame(KeyFrame key)
        {
            frames[frames.Count - 1].Value.Add(key);
        }

        /// <summary>
        /// Without a player, the event goes to the live replayer. Events for a replayer that has no
        /// list from AddReplay are dropped.
        /// </summary>
        public static void RegisterEventFrame(EventFrame ev, PlayerReplay player = null)
        {
            if (player == null)
            {
                player = currentReplayer;
            }
            if (events.ContainsKey(player))
            {
                events[player].Add(ev);
            }
        }

        public static void ResetRollBack(SavePoint save)
        {
            Debug.Log($"SAVEPOINT-{save.name}");
            // Iterates over a copy because Deactivate removes each replayer from activeReplays.
            // The save point then enables its chosen replayers, whose OnEnable re-adds them,
            // before the rewind starts.
            foreach (PlayerReplay r in new List<PlayerReplay>(activeReplays))
            {
                Debug.Log($"Deactivate : {r.name}");
                r.Deactivate();

            }

            save.SetObjectsActive();

            Instance.Rollback();
        }

        /// <summary>
        /// Runs Rollback about 100 ms later, after Task.Delay. Being async void, it cannot be
        /// awaited by a caller.
        /// </summary>
        static async void DeferedRollback()
        {
            await Task.Delay(100);
            Instance.Rollback();
        }

        public void Rollback()
        {
            Debug.Log($"{"ROLLBACK".red()}");
            PlayRandomRollbackSound();
            // Stops the clock and clears inited before the coroutine starts, so Update neither
            // advances time nor keeps copying the live player.
            countingTime = false;
            inited = false;
            rollingBack = true;

            StartCoroutine(rollBack());
            if (continuousSound)
            {
                continuousSound.Play();
                // The continuous sound starts muted, and rollBack fades it by the remaining rewind
                // fraction.
                continuousSound.volume = 0;

            }
        }

        /// <summary>
        /// Runs SwitchNextReplayer about 100 ms later, after Task.Delay.
        /// </summary>
        static async void DeferedSwitch()
        {
            await Task.Delay(100);
            SwitchNextReplayer();
        }

        /// <summary>
        /// Rewinds the clock to zero while Update replays everyone backward. Meanwhile it moves the
        /// player toward the next replayer and fades sound and post-processing, then resets the
        /// level and starts the next take.
        /// </summary>
        IEnumerator rollBack()
        {
            if (onRollbackShake != null)
            {
                Shaker.ShakeAllSeparate(onRollbackShake);
            }

            if (currentReplayer)
            {
                currentReplayer.onPreRollbackLocal.Invoke();
            }
            float tempTime = time;
            Transform camera = PlayerInput.Instance.transform;
            Vector3 oPos = camera.position;
            // time falls by Time.deltaTime / speed per frame, so a rewind lasts time * maxTime /
            // rollbackSpeed seconds. For example, with maxTime 10 and rollbackSpeed 2, a full
            // 10-second take rewinds in 50 seconds.
            float speed = sp.maxTime / sp.rollbackSpeed;


            while (time > 0)
            {
                yield return null;
                time = (time - Time.deltaTime / speed).Max(0);
                // Pressing RollBack again jumps to time 0. The two yields give Update a couple of
                // frames at zero before the loop ends.
                if (Input.GetButtonDown("RollBack"))
                {
                    time = 0;
                    yield return null;
                    yield return null;
                }

                if (image)
                {
                    image.remapedFillAmount = time / sp.maxTime;
                }

                if (continuousSound)
                {
                    // The remapped value is the fraction of the rewind still left: 1 at the start
                    // and 0 at the end.
                    continuousSound.volume = Easer.EaseCustomDome(maths.Remap(time, 0, tempTime, 0, 1), 0.1f, EaseFunc.Log);
                }
                if (rollbackVolume)
                {
                    rollbackVolume.weight = Easer.EaseCustomDome(maths.Remap(time, 0, tempTime, 0, 1), 0.1f, EaseFunc.Log);
                }
                // destination slides from the current replayer to the next as the rewind
                // progresses. The factor 1 - time/tempTime/2 starts at 0.5 and reaches 1. So the
                // player jumps halfway at once and lands on the next replayer at time 0.
                Vector3 destination = Vector3.Lerp(currentReplayer.transform.position, nexReplayer.transform.position, 1 - time / tempTime);
                camera.position = Vector3.Lerp(oPos, destination, 1 - time / tempTime / 2);
                camera.rotation = Quaternion.Slerp(camera.rotation, nexReplayer.transform.rotation, 1 - time / tempTime / 2);
            }

            time = 0;
            // One more frame lets Update replay everyone at time 0 before the rollback listeners
            // reset the level. With no active replayer left, the game ends instead.
            yield return null;
            onRollback.Invoke();
            onRollbackLocal.Invoke();
            rollingBack = false;
            if (continuousSound)
            {
                continuousSound.Stop();
            }
            if (activeReplays.Count > 0)
            {
                SwitchNextReplayer();
            }
            else
            {
                EndGame();
            }
        }


        /// <summary>
        /// Chooses and starts the next take. For example, with [A, B, C] and two recordings, the
        /// index is min(2, 2) = 2, so C records. With three recordings, A moves to the end, giving
        /// [B, C, A], and its events and oldest recording are dropped. The index is then min(2, 2)
        /// again, so A records over.
        /// </summary>
        static void SwitchNextReplayer()
        {
            if (frames.Count == activeReplays.Count)
            {
                activeReplays.Add(activeReplays[0]);

                if (events.ContainsKey(activeReplays[0]))
                {
                    events[activeReplays[0]].Clear();
                }
                activeReplays.RemoveAt(0);
                frames.RemoveAt(0);
                Instance.inited = true;
            }

            currentReplayer = activeReplays[Mathf.Min(frames.Count, activeReplays.Count - 1)];
            currentReplayer.frames.Clear();
            currentReplayer.onRollbackLocal.Invoke();
            frames.Add(new KeyValuePair<PlayerReplay, List<KeyFrame>>(currentReplayer, currentReplayer.frames));
            // Seeds the new recording with a key at the player's current pose, stamped with the
            // clock.
            currentReplayer.frames.Add(Singleton<PlayerInput>.Instance.GenerateKeyFrame());
            Instance.inited = true;
            if (Instance.onSyncShake != null)
            {
                Shaker.ShakeAllSeparate(Instance.onSyncShake);
            }
        }

        void Update()
        {
            if (!isInGame)
            {
                return;
            }

            // Cancel returns to the menu while in game.
            if (Input.GetButtonDown("Cancel"))
            {
                Exit();
            }

            if (!rollingBack && inited)
            {
                time += Time.deltaTime;
                countingTime = true;

                // A take ends at maxTime or when RollBack is pressed.
                if ((countingTime && Input.GetButtonDown("RollBack")) || (time > sp.maxTime))
                {
                    Rollback();
                }
            }

            foreach (KeyValuePair<PlayerReplay, List<KeyFrame>> key in frames)
            {
                // Every recording except the live one is replayed at the shared time. During a
                // rewind inited is false, so the live recording is replayed too. Otherwise the
                // live replayer copies PlayerInput's transform.
                if (key.Key != currentReplayer || !inited)
                {
                    key.Key.ReplayFrame(time);
                }
                else
                {
                    currentReplayer.transform.CopyTransform(PlayerInput.Instance.transform);
                }
            }
            HandleEvents();
            if (currentReplayer)
            {
                // Blinks in the last two seconds. With maxTime 10, it shows off from 8 to 8.5, on
                // to 9, off to 9.5, then on.
                if (time > sp.maxTime - 0.5f)
                {
                    currentReplayer.SetMaterialRecursive(currentReplayer.transform, paletteOn);
                    SetUIColorRecursive(canvas, cOn);
                }
                else if (time > sp.maxTime - 1)
                {
                    currentReplayer.SetMaterialRecursive(currentReplayer.transform, paletteOff);
                    SetUIColorRecursive(canvas, cOff);
                }
                else if (time > sp.maxTime - 1.5f)
                {
                    currentReplayer.SetMaterialRecursive(currentReplayer.transform, paletteOn);
                    SetUIColorRecursive(canvas, cOn);
                }
                else if (time > sp.maxTime - 2f)
                {
                    currentReplayer.SetMaterialRecursive(currentReplayer.transform, paletteOff);
                    SetUIColorRecursive(canvas, cOff);
                }
                else
                {
                    currentReplayer.SetMaterialRecursive(currentReplayer.transform, paletteOn);
                    SetUIColorRecursive(canvas, cOn);
                }
            }

            if (image)
            {
                // The fill is offset by one second. For example, with maxTime 10 and time 6, the
                // fill is 0.5.
                image.remapedFillAmount = (time - 1) / sp.maxTime;
            }
        }
        float lTime;
        /// <summary>
        /// Fires each event whose time was crossed since the last call. Forward play passes the
        /// stored value, and a rewind passes its inverse. For example, with an event at 3.0 set
        /// true, going 2.9→3.1 invokes true and going 3.1→2.9 invokes false.
        /// </summary>
        void HandleEvents()
        {
            if (time == lTime)
            {
                return;
            }
            bool forward = lTime < time;

            foreach (KeyValuePair<PlayerReplay, List<EventFrame>> e in events)
            {
                foreach (EventFrame f in e.Value)
                {
                    if (((forward && lTime <= f.time && time > f.time) || (!forward && lTime > f.time && time <= f.time)) && f.callback != null)
                    {
                        f.callback.Invoke(forward ? f.callbackValue : !f.callbackValue);
                    }
                }
            }
            lTime = time;
        }

        /// <summary>
        /// Walks p and all its descendants depth-first and tints every Image with c.
        /// </summary>
        void SetUIColorRecursive(Transform p, Color c)
        {
            Image r = p.GetComponent<Image>();
            if (r != null)
            {
                r.color = c;
            }

            foreach (Transform child in p)
            {
                SetUIColorRecursive(child, c);
            }
        }
    }
}
