/*
 * Drives a record-and-rewind puzzle game through a hand-stepped engine loop, building each scene
 * in code. Manager creates the parameters, UI panels and palette, Replayer adds recording actors,
 * Piece and Door add puzzle parts, and Play adds the player and leaves the menu; Play reads rm.sp,
 * so Manager must run first. Tests then set axes and buttons and advance time with Step, Run and
 * RunTo before checking positions, on-states, UI and the manager's statics. The constructor and
 * Dispose reset the loop and the manager's static flags so no test inherits another's run.
 */
using System;
using System.Collections.Generic;
using MilkShake;
using SylaLio;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineLoop;

namespace SylaLio.Tests
{
    /// <summary>
    /// xUnit builds a new instance per test, so the constructor and Dispose bracket every single
    /// test.
    /// </summary>
    public class ReplayGameTests : IDisposable
    {
        /// <summary>
        /// Set by Manager and Play; the direct ReplayFrame test calls neither, so these stay null
        /// there.
        /// </summary>
        ReplayManager rm;
        PlayerInput player;
        GameObject menu, inGame, ending;

        public ReplayGameTests()
        {
            EngineLoop.Reset();
            // src's statics outlive a session: start each test out of a run.
            ReplayManager.countingTime = ReplayManager.rollingBack = false;
            // Every axis and button the tests feed through SetAxis and Press is defined up front.
            foreach (string n in new[] { "Horizontal", "Vertical", "RollBack", "Cancel", "Interact" }) Input.DefineAxis(n);
        }

        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>
        /// Unity's bool conversion lets a null parent leave the object at the root; the local x is
        /// applied after parenting, so it is relative to the parent.
        /// </summary>
        static GameObject Child(string name, GameObject parent, float x = 0)
        {
            var go = new GameObject(name);
            if (parent) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, 0, 0);
            return go;
        }

        /// <summary>
        /// playerSpeed 5 and 10 key frames per second are fixed, which is why walking right for 1 s
        /// reaches x 5 and records about 10 frames in the first test.
        /// </summary>
        void Manager(float maxTime, float rollbackSpeed)
        {
            var sp = ScriptableObject.CreateInstance<ScriptableGameParameter>();
            sp.maxTime = maxTime; sp.rollbackSpeed = rollbackSpeed; sp.playerSpeed = 5; sp.keyFramePerSeconds = 10;
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            menu = Child("Menu", canvas); inGame = Child("InGame", canvas); ending = Child("Ending", canvas);
            rm = new GameObject("Manager").AddComponent<ReplayManager>();
            rm.sp = sp; rm.menuUI = menu; rm.inGameUI = inGame; rm.endingUI = ending; rm.canvas = canvas.transform;
            // The palette materials only need to be distinct objects: tests compare sharedMaterial
            // by reference.
            rm.paletteOn = new Material((Shader)null); rm.paletteOff = new Material((Shader)null);
            rm.cOn = Color.green; rm.cOff = Color.red;
        }

        /// <summary>
        /// Body starts as a still ragdoll (kinematic rigidbody, disabled collider); the save point
        /// test expects these flipped and the body launched.
        /// </summary>
        static PlayerReplay Replayer(float x, float y = 0, float z = 0)
        {
            var go = new GameObject("Replayer");
            go.transform.position = new Vector3(x, y, z);
            go.AddComponent<CharacterController>();
            GameObject body = Child("Body", go);
            body.AddComponent<Rigidbody>().isKinematic = true;
            body.AddComponent<Collider>().enabled = false;
            body.AddComponent<SkinnedMeshRenderer>();
            // As in a saved scene, the replayer exists when the actor's Awake looks it up.
            var r = go.AddComponent<PlayerActor>().GetComponent<PlayerReplay>();
            r.ragdoll = body.AddComponent<ConstantlyShakedObject>();
            return r;
        }

        /// <summary>
        /// The rig's yaw turns input directions; one Step lets the manager show only the menu
        /// before EnterGame swaps to the in-game panel.
        /// </summary>
        void Play(float yaw = 0)
        {
            player = new GameObject("Player").AddComponent<PlayerInput>();
            player.sp = rm.sp;
            player.remapDirection = new GameObject("Rig").transform;
            player.remapDirection.rotation = Quaternion.Euler(0, yaw, 0);
            Step();
            Assert.True(menu.activeSelf && !inGame.activeSelf && !ending.activeSelf);
            rm.EnterGame();
            Assert.True(inGame.activeSelf && !menu.activeSelf);
        }

        /// <summary>
        /// Each piece gets a Mesh child with a MeshRenderer under an object named after its type.
        /// </summary>
        static T Piece<T>(float x, GameObject parent = null) where T : InteractableBase
        {
            GameObject go = Child(typeof(T).Name, parent, x);
            Child("Mesh", go).AddComponent<MeshRenderer>();
            return go.AddComponent<T>();
        }

        static RedstoneDoor Door(bool or, params InteractableBase[] alims)
        {
            // The door logs its parent's name.
            RedstoneDoor d = Piece<RedstoneDoor>(0, new GameObject("Room"));
            // Tests read the door's "open" float from this animator to follow its blend.
            d.animator = d.gameObject.AddComponent<Animator>();
            // The PlatesPaths test expects a true door to open with only one of its two plates on.
            d.ORalims = or;
            d.alims.AddRange(alims);
            return d;
        }

        /// <summary>
        /// The button is down for exactly one step, then released, so the game sees a single press.
        /// </summary>
        static void Press(string button)
        {
            Input.SetButton(button, true);
            Step();
            Input.SetButton(button, false);
        }

        /// <summary>
        /// Needs a clock that counts up: if rm.time is already past time no step runs, and a
        /// stopped clock never ends the loop.
        /// </summary>
        void RunTo(float time) { while (rm.time < time) Step(); }

        static void Near(float expected, float actual, float tolerance = 0.01f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }

        /// <summary>
        /// Vectors match when their distance is within 0.001.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) { Near(0, (expected - actual).magnitude, 0.001f); }

        [Fact]
        public void TheFirstRunReplaysAsAGhostThatOpensTheDoor()
        {
            Manager(2, 1);
            PlayerReplay first = Replayer(0), second = Replayer(0, 0, -4);
            PressurePlate plate = Piece<PressurePlate>(5);
            RedstoneDoor door = Door(false, plate);
            Play();
            Input.SetAxis("Horizontal", 1);
            // Speed 5 for 1 s takes the player to the plate at x 5, leaving 10 to 12 key frames at
            // 10 per second.
            Run(1f);
            Input.SetAxis("Horizontal", 0);
            Near(5, player.transform.position.x, 0.05f);
            Assert.InRange(first.frames.Count, 10, 12);
            // maxTime passes at 2 s; the rewind from 2 at 0.5 per second takes 4 s.
            Run(5.2f);
            // About 0.2 s into the second run, second is current and first replays as a ghost; the
            // door is shut because the ghost has not reached x 5 yet.
            Assert.Equal(second, ReplayManager.currentReplayer);
            Assert.Equal(0f, door.animator.GetFloat("open"));
            RunTo(0.7f);
            // The ghost retraces the first run: 5 units per second gives x 3.5 at 0.7 s.
            Near(3.5f, first.transform.position.x, 0.1f);
            RunTo(1.3f);
            // The ghost steps on the plate at 1.0 s, and 0.3 s later the door's open blend has
            // finished.
            Assert.True(plate.isOn && door.isOn);
            Assert.Equal(1f, door.animator.GetFloat("open"));
        }

        [Fact]
        public void TheClockBlinksAndFillsThenARewindRunsItBackGlidesEasesAndShakes()
        {
            Manager(10, 5);
            PlayerReplay first = Replayer(0);
            Replayer(8);
            Image ui = Child("Bar", rm.canvas.gameObject).AddComponent<Image>();
            rm.image = new GameObject("Fill").AddComponent<FillByCount>();
            rm.image.min = 0; rm.image.max = 1;
            rm.rollbackVolume = new GameObject("Volume").AddComponent<PostProcessVolume>();
            rm.continuousSound = new GameObject("Sound").AddComponent<AudioSource>();
            rm.continuousSound.clip = AudioClip.Create("hum", 441000, 1, 44100, false);
            rm.onRollbackShake = ScriptableObject.CreateInstance<ShakePreset>();
            Shaker shaker = Child("Shake", new GameObject("Camera")).AddComponent<Shaker>();
            Play();
            RunTo(6);
            Assert.Equal(0.5f, rm.image.GetComponent<Image>().fillAmount);
            foreach (float t in new[] { 7.5f, 8.25f, 8.75f, 9.25f, 9.75f })
            {
                RunTo(t);
                bool on = t != 8.25f && t != 9.25f;
                // The replayer's material and the bar colour must blink together, off at 8.25 and
                // 9.25 and on at the other samples.
                Assert.Equal(on ? rm.paletteOn : rm.paletteOff, first.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial);
                Assert.Equal(on ? rm.cOn : rm.cOff, ui.color);
            }
            // The rewind starts on the button, before maxTime is reached.
            Press("RollBack");
            float start = rm.time;
            Run(0.1f);
            // maxTime 10, rollbackSpeed 5: time drops 0.5 per second. 0.05 of 9.75 is a Log rise to 0.165.
            Near(start - 0.05f, rm.time, 0.001f);
            Near(0.165f, rm.rollbackVolume.weight);
            Assert.Equal(rm.rollbackVolume.weight, rm.continuousSound.volume);
            Assert.NotEqual(Vector3.zero, shaker.transform.localPosition);
            while (rm.time > start / 2) Step();
            Near(1, rm.rollbackVolume.weight);
            // Halfway the camera is 0.75 of the way to the midpoint of the two replayers.
            Near(3, player.transform.position.x, 0.02f);
            // A second press ends the rewind early; the run restarts at the next replayer, so the
            // player stands at x 8.
            Press("RollBack");
            Run(0.1f);
            Assert.Equal(0f, rm.rollbackVolume.weight);
            // Ending the rewind clears the static flag, drops the volume to 0 and stops the hum.
            Assert.False(ReplayManager.rollingBack || rm.continuousSound.isPlaying);
            Assert.Equal(new Vector3(8, 0, 0), player.transform.position);
        }

        [Fact]
        public void InputIsRemappedFallsHasADeadZoneAndInteractsNearby()
        {
            Manager(10, 5);
            PlayerReplay r = Replayer(0, 2);
            InteractableBase near = Piece<InteractableBase>(0.6f), far = Piece<InteractableBase>(0.8f);
            Play(90);
            Run(0.3f);
            // 18 frames airborne: 2 - 9.81 * (1 + ... + 18) / 3600.
            Near(1.534f, player.transform.position.y);
            Run(1);
            // After landing the player rests exactly at y 0.
            Assert.Equal(0f, player.transform.position.y);
            Input.SetAxis("Horizontal", 0.2f);
            Run(0.2f);
            // 0.2 on Horizontal falls inside the dead zone, so the player does not move at all.
            Assert.Equal(Vector3.zero, player.transform.position);
            Press("Interact");
            // Only the piece at 0.6 is within reach 0.7; the one at 0.8 is not.
            Assert.True(near.isOn && !far.isOn);
            // The interaction is stored in the current replayer's key frames as an action.
            Assert.Contains(r.frames, k => k.action == MadeAction.interract);
            Input.SetAxis("Horizontal", 1);
            Run(0.2f);
            // A rig turned 90 degrees maps Horizontal to -z, and the player faces it.
            Near(-1, player.transform.position.z);
            Near(180, player.transform.eulerAngles.y);
            // The press is recorded as an event frame: the rewind undoes it.
            Press("RollBack");
            // Five seconds of rewind take the clock back past the interact press, so near is
            // switched off again.
            Run(5);
            Assert.False(near.isOn);
        }

        [Fact]
        public void ReplayFrameEasesMovesForwardAndTeleportsBack()
        {
            PlayerReplay r = Replayer(0);
            r.frames.Add(new KeyFrame { time = 1, rotation = Quaternion.identity });
            r.frames.Add(new KeyFrame { time = 1.1f, position = Vector3.one * 9, action = MadeAction.interract });
            r.frames.Add(new KeyFrame { time = 1.2f, position = new Vector3(2, 0, 0), rotation = Quaternion.Euler(0, 90, 0) });
            // 1.05 between 1.0 and 1.2 gives 0.25: Quart InOut 0.03125 for position, 0.25 for rotation.
            Vector3 at = new Vector3(0.0625f, 0, 0);
            // With no manager, ReplayFrame is called directly on hand-made key frames.
            r.ReplayFrame(1.05f);
            Near(at, r.transform.position);
            Near(22.5f, r.transform.eulerAngles.y);
            // Pushing the replayer off its recorded path shows what stepping forward keeps.
            r.transform.position += Vector3.forward;
            r.ReplayFrame(1.1f);
            // Forward, only the eased change is added: 0.5 eases to 0.5, x goes from 0.0625 to 1,
            // the z offset stays, and the action frame's (9,9,9) is ignored.
            Near(new Vector3(1, 0, 1), r.transform.position);
            r.ReplayFrame(1.05f);
            // Going back sets the absolute recorded position, dropping the z offset.
            Near(at, r.transform.position);
        }

        [Fact]
        public void EventsPlayAndUndoRunsRotateCancelExitsAndNoReplayerLeftEnds()
        {
            // maxTime 1 and rollbackSpeed 1 make every run and every rewind last 1 s.
            Manager(1, 1);
            PlayerReplay first = Replayer(0), second = Replayer(3);
            var calls = new List<bool>();
            // The event fires true at 0.3 s in first's run and is undone with false when a rewind
            // passes it.
            ReplayManager.RegisterEventFrame(new EventFrame(v => calls.Add(v), true, 0.3f), first);
            Play();
            // Two runs and two 1 s rewinds; then first's run is dropped and first records again, its events cleared.
            Run(4.5f);
            Assert.Equal(first, ReplayManager.currentReplayer);
            Assert.Equal(new[] { true, false, true, false }, calls);
            // Cancel returns to the menu and freezes the clock.
            Press("Cancel");
            float stopped = rm.time;
            Run(0.5f);
            Assert.True(menu.activeSelf && !inGame.activeSelf);
            Assert.Equal(stopped, rm.time);
            rm.EnterGame();
            // Deactivating both replayers during the rewind leaves no one for the next run, so the
            // game goes to the ending screen.
            rm.onRollbackLocal.AddListener(() => { first.Deactivate(); second.Deactivate(); });
            Press("RollBack");
            Run(1.5f);
            Assert.True(ending.activeSelf && !inGame.activeSelf && !menu.activeSelf);
            Assert.False(ReplayManager.countingTime);
        }

        [Fact]
        public void PlatesPathsDoorsAndMoversCombineInputs()
        {
            // No Play here: the replayers stand still and only their positions drive the pieces.
            Manager(10, 5);
            PressurePlate a = Piece<PressurePlate>(0), b = Piece<PressurePlate>(10);
            a.lr = a.gameObject.AddComponent<LineRenderer>();
            RedstonePath path = Piece<RedstonePath>(20);
            // The path tolerates a null input; it turns on only once both plates are on.
            path.alims.AddRange(new[] { null, a, b });
            RedstoneDoor and = Door(false, path), or = Door(true, a, b);
            var mover = Piece<Mov_Rotat_Scale>(30);
            mover.alims.Add(a);
            Transform t = mover.targetTransform = Child("Target", mover.gameObject).transform;
            // SetOrigin and SetTarget record the target transform's current state; resetting it
            // afterwards lets the test see the mover drive it from origin to target.
            mover.SetOrigin();
            t.localPosition = new Vector3(0, 2, 0); t.localScale = Vector3.one * 2; t.localRotation = Quaternion.Euler(0, 90, 0);
            mover.SetTarget();
            t.localPosition = Vector3.zero; t.localScale = Vector3.one; t.localRotation = Quaternion.identity;
            // Reach is 0.7 on the ground plane; height does not count.
            PlayerReplay r1 = Replayer(0.69f, 3), r2 = Replayer(10, 0, 0.71f);
            Run(0.15f);
            // r1 is within reach of plate a despite its height, while r2 at z 0.71 is out of reach
            // of b.
            Assert.True(a.isOn && !b.isOn);
            Assert.Equal(rm.cOn, a.lr.endColor);
            // Halfway through the 0.3 s blends; the mover's InOut ease is 0.5 there too.
            Near(0.5f, or.animator.GetFloat("open"), 0.02f);
            Near(1, t.localPosition.y, 0.02f);
            Run(0.2f);
            Assert.True(!path.isOn && !and.isOn && or.isOn);
            Assert.Equal(1f, or.animator.GetFloat("open"));
            Near(new Vector3(0, 2, 0), t.localPosition);
            Near(90, t.localEulerAngles.y);
            // Moving r2 onto b powers both plates, so the path and the door behind it open.
            r2.transform.position = new Vector3(10, 0, 0);
            Run(0.5f);
            Assert.True(path.isOn && and.isOn);
            Assert.Equal(1f, and.animator.GetFloat("open"));
            // An inactive replayer does not count; while rolling back, changes snap.
            ReplayManager.rollingBack = true;
            r1.enabled = false;
            Step();
            Assert.Equal(rm.cOff, a.lr.startColor);
            Assert.Equal(0f, and.animator.GetFloat("open"));
            Assert.Equal(Vector3.zero, t.localPosition);
            ReplayManager.rollingBack = false;
            // With r1 disabled and r2 moved away, both plates are off, so the or-door closes,
            // blending half way in 0.15 s.
            r2.transform.position = new Vector3(-5, 0, 0);
            Run(0.15f);
            Assert.False(or.isOn);
            Near(0.5f, or.animator.GetFloat("open"), 0.02f);
        }

        [Fact]
        public void ASavePointDropsTheRunsAndRewindsToItsReplayers()
        {
            Manager(2, 1);
            PlayerReplay first = Replayer(0), second = Replayer(3), third = Replayer(10), fourth = Replayer(12);
            // Third and fourth wait disabled until the save point enables them.
            third.enabled = fourth.enabled = false;
            var save = new GameObject("Save", typeof(Collider)).AddComponent<SavePoint>();
            save.ToEnable.AddRange(new[] { third, fourth });
            Play();
            Run(0.5f);
            // Entering the save point makes its listed replayers the only active ones and disables
            // its collider and the earlier replayers.
            save.SendMessage("OnTriggerEnter");
            Assert.Equal(new[] { third, fourth }, ReplayManager.activeReplays);
            Assert.False(save.GetComponent<Collider>().enabled || first.enabled || second.enabled);
            Rigidbody rb = first.ragdoll.GetComponent<Rigidbody>();
            // first's ragdoll is released: the body turns dynamic, its collider turns on and the
            // shake component is disabled.
            Assert.False(rb.isKinematic || first.ragdoll.enabled || !first.ragdoll.GetComponent<Collider>().enabled);
            // ragdollPower 5 within ragdollRandomDir 10 degrees of forward (+z).
            Assert.True(Mathf.Abs(rb.velocity.magnitude - 5) < 0.01f && rb.velocity.z >= 5 * Mathf.Cos(10 * Mathf.Deg2Rad));
            // At 0.5 s into a 2 s run, the rewind at 0.5 per second takes 1 s, so 1.1 s later
            // third is current and the player stands at x 10.
            Run(1.1f);
            Assert.Equal(third, ReplayManager.currentReplayer);
            Assert.Equal(new Vector3(10, 0, 0), player.transform.position);
            // A last save point ends the game instead of rewinding.
            save.isLast = true;
            save.SendMessage("OnTriggerEnter");
            Assert.True(ending.activeSelf && !inGame.activeSelf);
        }
    }
}
