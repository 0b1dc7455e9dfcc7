/*
 * xUnit tests that drive the motion, follow, camera-facing, activation and distance-trigger
 * components through EngineLoop and check the resulting transforms against closed-form
 * expectations. Each test builds objects with the Go, Add and Off helpers, sets public fields,
 * advances simulated time with EngineLoop.Run or Step, and then compares values, often through
 * Time.time so the expectation tracks the clock actually reached. The constructor and Dispose both
 * reset EngineLoop, so each test starts from a reset loop and leaves nothing for the next. Off is
 * used wherever a component must see its fields already set when its object becomes active.
 */
using System;
using System.Collections.Generic;
using SylaLio;
using UnityEngine;
using Xunit;

namespace SylaLio.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test and calls Dispose after it, so the reset in the
    /// constructor and in Dispose brackets each test.
    /// </summary>
    public class MotionTests : IDisposable
    {
        public MotionTests() { EngineLoop.Reset(); }

        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>
        /// The local position is set after SetParent, so x, y and z are read relative to the
        /// parent; a null parent leaves the object at the root, where local and world coincide.
        /// </summary>
        static GameObject Go(float x = 0, float y = 0, float z = 0, Transform parent = null)
        {
            var go = new GameObject("o");
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The object is already active when the component is added, so fields set afterwards are
        /// not in place for activation-time work; Off covers that case.
        /// </summary>
        static T Add<T>(float x = 0, float y = 0, float z = 0, Transform parent = null) where T : Component { return Go(x, y, z, parent).AddComponent<T>(); }

        /// <summary>
        /// The object is deactivated before the component is added, so the test can set fields and
        /// only then call SetActive(true).
        /// </summary>
        static T Off<T>() where T : Component { var go = Go(); go.SetActive(false); return go.AddComponent<T>(); }

        /// <summary>
        /// InRange is inclusive, so a difference of exactly tol still passes.
        /// </summary>
        static void Near(float e, float a, float tol = .01f) { Assert.InRange(a, e - tol, e + tol); }

        static void Near(Vector3 e, Vector3 a, float tol = .01f) { Assert.True((e - a).magnitude < tol, "expected " + e + " but was " + a); }

        /// <summary>
        /// Gives the facing of a transform pitched by x and yawed by y, used to state expected
        /// forward vectors.
        /// </summary>
        static Vector3 Fwd(float x, float y) { return Quaternion.Euler(x, y, 0) * Vector3.forward; }

        /// <summary>
        /// Both tangents equal the slope b - a, so the Hermite curve stays a straight line: Line(0,
        /// 1) evaluates to 0.5 at time 0.5.
        /// </summary>
        static AnimationCurve Line(float a, float b) { return new AnimationCurve(new Keyframe(0, a, b - a, b - a), new Keyframe(1, b, b - a, b - a)); }

        /// <summary>
        /// Records, in order, the names of the messages SendMessageByDistance delivers; the method
        /// names match the strings set on it.
        /// </summary>
        class Probe : MonoBehaviour
        {
            public List<string> got = new List<string>();
            void Enter() { got.Add("enter"); }
            void Exit() { got.Add("exit"); }
            void Stay() { got.Add("stay"); }
        }

        [Fact]
        public void ProceduralMotionMovesTurnsAndScales()
        {
            // Base height is y 1, so the wave swings around 1 with amplitude 2.
            var wave = Add<SinWave>(0, 1);
            wave.a = 2; wave._y = true;
            var yaw = Add<DeltaTurn>();
            yaw.rot = new Vector3(0, 90, 0);
            var old = Add<Deprecated.Turn>();
            old.ZTurn = 90;
            // StandStill is a child of the yawing DeltaTurn object, to show it holds its world
            // pose while the parent turns.
            var still = Add<StandStill>(1, 2, 3, yaw.transform);
            still.y = true;
            var turn = Add<Turn>();
            turn.rpm = new Vector3(0, 60, 0); turn.direction.y = true;
            var loop = Add<Loop>();
            loop.max = new Vector3(10, 0, 0); loop.time = 2; loop.delay = .5f;
            // This Loop sits under a parent at x 100 and uses world positions (local false) with
            // loopBack.
            var back = Add<Loop>(0, 0, 0, Go(100).transform);
            back.max = loop.max; back.time = 2; back.delay = .5f; back.loopBack = true; back.local = false;
            var keep = Add<KeepLossyScaleFromParent>(0, 0, 0, loop.transform);
            // The Loop's scale is doubled only after KeepLossyScaleFromParent has been added under
            // it.
            loop.transform.localScale = 2 * Vector3.one;
            var stick = Add<JoystickTurn>(0, -30);
            stick.PosAffect = new Vector2(1, 1);
            EngineLoop.Run(.5f);

            Near(1 + 2 * Mathf.Sin(Time.time), wave.transform.localPosition.y);
            Near(90 * Time.time, yaw.transform.eulerAngles.y);
            Near(90 * Time.time, old.transform.eulerAngles.z);
            // 60 rpm is one turn per second, 360 degrees per second, so 0.5 s gives 180; the
            // tolerance is widened to 0.1.
            Near(360 * Time.time, turn.transform.localEulerAngles.y, .1f);
            // With max 10, time 2 and delay 0.5, the Loop is expected at x 7.5; the world-space
            // loopBack copy is expected at world x 5 even though its parent is at x 100.
            Near(7.5f, loop.transform.position.x, .1f);
            Near(5, back.transform.position.x, .1f);
            // The parent has yawed 45 degrees by now, yet the child keeps world position (1, 2, 3)
            // and faces world forward.
            Near(new Vector3(1, 2, 3), still.transform.position);
            Near(Vector3.forward, still.transform.forward);
            // Local 0.5 under a parent scaled 2 keeps the lossy scale at 1.
            Near(.5f * Vector3.one, keep.transform.localScale);
            // An object placed at y -30 with PosAffect (1, 1) is expected at z 330, which is -30
            // wrapped into the 0 to 360 range eulerAngles returns.
            Near(330, stick.transform.eulerAngles.z);
        }

        [Fact]
        public void WavesFollowTheirFormulas()
        {
            var wr = Add<SinWaveRanged>();
            wr.a = 2; wr._y = true;
            var ww = Add<SinWaveRanged>(1, 0, 0, Go(2).transform);
            var wl = Add<SinWaveRanged>(1);
            ww._y = ww._xPosAffect = wl._y = wl._xPosAffect = true; wl.isAffectedByWorldPos = false;
            var sc = Add<SinScale>();
            sc.a = .2f; sc._x = true;
            var sr = Add<SinScaleRanged>();
            sr.vMin = Vector3.one; sr.vMax = 3 * Vector3.one; sr._y = true;
            var su = Add<SinScaleUnequal>();
            su.a = new Vector3(.5f, .2f, 0); su._x = su._y = true;
            var sru = Add<SinScaleRangedUnequal>(1);
            sru._x = sru._y = sru._xPosAffect = true;
            var st = Add<SinTurn>();
            st.transform.localEulerAngles = new Vector3(0, 90, 0);
            st.a = 10; st._y = true;
            var dw = Add<DeltaSinWave>(0, 3);
            dw._y = true;
            var dt = Add<DeltaSinTurn>();
            dt.a = 10; dt._y = true;
            EngineLoop.Run(.5f);

            // Time is read once so all expectations share one phase; ps is maths.pSin(t) and ss
            // nests it as sin(t + ps), the form the scale waves are expected to follow.
            float t = Time.time, s = Mathf.Sin(t), ps = maths.pSin(t), ss = Mathf.Sin(t + ps);
            // With a 2 the ranged wave spans 0 to 2, written as 1 + sin t.
            Near(1 + s, wr.transform.localPosition.y);
            // World mode takes its phase from world x 3, local mode from local x 1 (no parent).
            Near((1 + Mathf.Sin(t + 3)) / 2, ww.transform.localPosition.y);
            Near((1 + Mathf.Sin(t + 1)) / 2, wl.transform.localPosition.y);
            Near(1 + .2f * ss, sc.transform.localScale.x);
            // 1 + 2 × ps equals vMin 1 at ps 0 and vMax 3 at ps 1.
            Near(1 + 2 * ps, sr.transform.localScale.y);
            Near(new Vector3(1 + .5f * ss, 1 + .2f * ss, 1), su.transform.localScale);
            // At local x 1 the x channel, with _xPosAffect, takes phase t + 1; y has no position
            // phase; z is not ticked and stays 1.
            Near(new Vector3(maths.pSin(t + 1), ps, 1), sru.transform.localScale);
            // The turn starts at y 90, so the swing of amplitude 10 is centred on 90.
            Near(90 + 10 * s, st.transform.localEulerAngles.y);
            // The object starts at y 3 and the delta wave is expected to add sin t on top of it.
            Near(3 + s, dw.transform.localPosition.y);
            Near(10 * s, dt.transform.localEulerAngles.y);
        }

        /// <summary>
        /// The parent is yawed 30 and the child pitched 20; in 0.25 s at 60 rpm (360 degrees per
        /// second) the ticked axis reaches 90. In Space.Self, local y is 90 and world y 120. In
        /// Space.World, world y is set to 90, so local is 60. At -60 rpm, world y is -90, shown as
        /// 270, and local is 240.
        /// </summary>
        [Theory]
        [InlineData(Space.Self, 60, 90, 120)]
        [InlineData(Space.World, 60, 60, 90)]
        [InlineData(Space.World, -60, 240, 270)]
        public void TurnSetsTheTickedAxisInItsSpace(Space space, float rpm, float local, float world)
        {
            var turn = Add<Turn>(0, 0, 0, Go().transform);
            turn.transform.parent.eulerAngles = new Vector3(0, 30, 0);
            turn.transform.localEulerAngles = new Vector3(20, 0, 0);
            turn.rpm = new Vector3(0, rpm, 0); turn.direction.y = true; turn.space = space;
            EngineLoop.Run(.25f);

            Near(local, turn.transform.localEulerAngles.y, .1f);
            Near(world, turn.transform.eulerAngles.y, .1f);
            // The pitch of 20 is kept in every case, so only the ticked y axis is written.
            Near(20, turn.transform.eulerAngles.x, .1f);
        }

        [Fact]
        public void RandomRotateTurnsAQuarterAfterEachWait()
        {
            // Created inactive so range (1, 2) is set before the component first runs.
            var rot = Off<RandomRotate>();
            rot.range = new Vector2Int(1, 2);
            rot.gameObject.SetActive(true);
            EngineLoop.Run(1.25f);
            float z = rot.transform.eulerAngles.z;
            // The offset from the nearest multiple of 90 can be at most 45; 30 to 45 means the
            // object is well into a quarter turn at 1.25 s.
            Assert.InRange(Mathf.Abs(Mathf.Round(z / 90) * 90 - z), 30, 45);
            EngineLoop.Run(.4f);
            z = rot.transform.eulerAngles.z;
            // After 0.4 s more the turn has finished and z sits on a multiple of 90 within 0.1.
            Near(Mathf.Round(z / 90) * 90, z, .1f);
        }

        [Fact]
        public void UnleashAtStartAnimatesItsSiblingsOnce()
        {
            var go = Go(0, 0, 5);
            // Scale 2 on all axes is the base that UnleashScale multiplies.
            go.transform.localScale = 2 * Vector3.one;
            var pos = go.AddComponent<UnleashPosition>();
            // The curve Line(0, 1) is scaled by distance 3, so x runs from 0 to 3.
            pos.x = Line(0, 1); pos.distance = 3;
            go.AddComponent<UnleashRotation>().z = Line(0, 1);
            var scale = go.AddComponent<UnleashScale>();
            scale.x = scale.y = Line(1, 1.2f);
            go.AddComponent<UnleashAtStart>();
            // The random variant starts at z 5 so the test can check that z is kept.
            var rnd = Add<UnleashPositionRandom>(0, 0, 5);
            rnd.minBox = new Vector2(1, 1); rnd.maxBox = new Vector2(2, 2);
            rnd.gameObject.AddComponent<UnleashAtStart>();
            EngineLoop.Run(.25f);
            // At 0.25 s x is 1.5, half of distance 3.
            Near(1.5f, go.transform.localPosition.x, .1f);
            EngineLoop.Run(.5f);

            Near(new Vector3(3, 0, 5), go.transform.localPosition);
            Near(15, go.transform.localEulerAngles.z);
            // Line(1, 1.2) multiplies the base 2 to 2.4 on x and y; z was not given a curve and
            // stays 2.
            Near(new Vector3(2.4f, 2.4f, 2), go.transform.localScale);
            // UnleashAtStart has removed itself once the animation has run.
            Assert.Null(go.GetComponent<UnleashAtStart>());
            Vector3 p = rnd.transform.localPosition;
            Assert.InRange(p.x, 1, 2); Assert.InRange(p.y, 1, 2); Near(5, p.z);
        }

        [Theory]
        [InlineData(0, false, false)]
        [InlineData(1, false, false)]
        [InlineData(2, true, false)]
        [InlineData(3, true, true)]
        public void DisableHidesAtItsStageAndRemovesItself(int stage, bool updated, bool lateUpdated)
        {
            // Created inactive so the Disable flags are set before activation.
            var wave = Off<SinWave>();
            var go = wave.gameObject;
            wave._x = true;
            go.AddComponent<DeltaTurn>().rot = new Vector3(0, 90, 0);
            var d = go.AddComponent<Disable>();
            // Exactly one of the four stage flags is true for each case.
            d.awake = stage == 0; d.start = stage == 1; d.update = stage == 2; d.lateUpdate = stage == 3;
            go.SetActive(true);
            // Only the awake stage hides the object during SetActive(true); the later stages leave
            // it active until the step.
            Assert.Equal(stage > 0, go.activeSelf);
            EngineLoop.Step();

            Assert.False(go.activeSelf);
            Assert.Null(go.GetComponent<Disable>());
            // A non-zero x shows the SinWave ran during the step and a non-zero y angle that the
            // DeltaTurn ran; the data rows expect the first only at stage 2 or 3 and the second
            // only at stage 3.
            Assert.Equal(updated, go.transform.position.x != 0);
            Assert.Equal(lateUpdated, go.transform.eulerAngles.y != 0);
        }

        [Fact]
        public void ActivationHelpersSwitchChildrenAndBehaviours()
        {
            var parent = Go();
            for (int c = 0; c < 3; c++) Go(0, 0, 0, parent.transform).SetActive(false);
            // All three children start inactive, and no step runs before the count, so the
            // component switches one on as soon as it is added.
            parent.AddComponent<ActivateRandomchild>();
            int active = 0;
            foreach (Transform child in parent.transform) if (child.gameObject.activeSelf) active++;
            Assert.Equal(1, active);
            var d = Off<DisEnableWithObject>();
            Behaviour a = Add<Follow>(), b = Add<Follow>();
            // b is in both DisableOnCome and EnableOnCome and ends enabled, so the test requires
            // the enable list to win when the object is activated.
            d.DisableOnCome.AddRange(new[] { a, b }); d.EnableOnCome.Add(b); d.DisableOnExit.Add(b); d.EnableOnExit.Add(a);
            d.gameObject.SetActive(true);
            Assert.False(a.enabled); Assert.True(b.enabled);
            d.gameObject.SetActive(false);
            Assert.True(a.enabled); Assert.False(b.enabled);
        }

        [Fact]
        public void FollowOnDistanceEasesToTheTargetAfterADelay()
        {
            var target = Go();
            var f = Add<FollowOnDistance>();
            f.followed = target.transform; f.copyRot = f.yOnly = true; f.easeFunc3.x = EaseFunc.Quard;
            var damp = Add<FollowSmoothDamp>();
            var refSpeed = Add<FollowWithRefSpeed>();
            damp.followed = refSpeed.followed = target.transform;
            // One step with the target at the origin before it moves.
            EngineLoop.Step();
            target.transform.position = new Vector3(4, 0, 4);
            // The target is moved to (4, 0, 4) and turned to pitch 30, yaw 90.
            target.transform.eulerAngles = new Vector3(30, 90, 0);
            EngineLoop.Run(.05f);
            // After 0.05 s nothing has moved: the follower waits before easing.
            Near(Vector3.zero, f.transform.position);
            EngineLoop.Run(.55f);
            // At 0.6 s x and z differ although the target's are equal; only the x ease was
            // changed, to Quard.
            Near(new Vector3(1, 0, 2), f.transform.position, .15f);
            EngineLoop.Run(1);

            Near(new Vector3(4, 0, 4), f.transform.position);
            // yOnly drops the 30 pitch, so yaw 90 faces world right.
            Near(Vector3.right, f.transform.forward);
            EngineLoop.Run(5);
            Near(new Vector3(4, 0, 4), damp.transform.position);
            // FollowWithRefSpeed gets a wider 0.05 tolerance after 5 s.
            Near(new Vector3(4, 0, 4), refSpeed.transform.position, .05f);
        }

        [Fact]
        public void FollowersAndCopiesTrackTheirTarget()
        {
            // Parent at x 10 yawed 90 turns local (1, 2, 3) into world (13, 2, -1); the snap
            // follower starts 0.01 away from that point.
            var t = Go(1, 2, 3, Go(10).transform).transform;
            t.parent.eulerAngles = new Vector3(0, 90, 0);
            t.localEulerAngles = new Vector3(20, 30, 0);
            // snap starts 0.01 short of the target with threshold 0.1, so it is expected to land
            // exactly on the target.
            Follow follow = Add<Follow>(3, 2, -1), snap = Add<Follow>(12.99f, 2, -1);
            var axised = Add<FollowAxised>(3);
            var local = Add<CopyLocal>(0, 0, 0, Go(-5).transform);
            var world = Add<CopyWorld>(0, 0, 0, Go(-5).transform);
            var rot = Add<CopyRot>();
            var axis = Add<CopyAxis>();
            var onDistance = Add<CopyRotOnDistance>();
            var line = Add<LRTarget>();
            line.o = t; line.t = follow.transform;
            var end = Add<LRTarget>(2);
            // With updt false, point 1 is the object's own position (2, 0, 0) plus et (0, 1, 0).
            end.o = t; end.et = Vector3.up; end.updt = false;
            follow.followed = snap.followed = axised.followed = t; snap.threshold = .1f; axised.targetValues.x = true;
            local.target = world.target = rot.target = axis.target = onDistance.target = t;
            rot.eulerCorrection = new Vector3(0, 10, 0);
            // A single 0.15 s step.
            EngineLoop.Step(.15f);

            // follow has covered 1.5 of the 10 units toward x 13 in that step.
            Near(new Vector3(4.5f, 2, -1), follow.transform.position);
            Near(t.position, line.GetComponent<LineRenderer>().GetPosition(0));
            Near(follow.transform.position, line.GetComponent<LineRenderer>().GetPosition(1));
            Near(new Vector3(2, 1, 0), end.GetComponent<LineRenderer>().GetPosition(1));
            end.updt = true; end.transform.position = new Vector3(5, 0, 0);
            // Step(0) advances no time; it only gives the renderer a frame to read the new
            // position and updt flag.
            EngineLoop.Step(0);
            Near(new Vector3(5, 1, 0), end.GetComponent<LineRenderer>().GetPosition(1));
            Assert.Equal(t.position, snap.transform.position);
            // Only the x axis of targetValues is ticked, so y and z stay 0 while x moves the same
            // 1.5.
            Near(new Vector3(4.5f, 0, 0), axised.transform.position);
            Near(new Vector3(1, 2, 3), local.transform.localPosition);
            Assert.Equal(t.localEulerAngles, local.transform.localEulerAngles);
            Near(t.position, world.transform.position);
            Near(t.forward, world.transform.forward);
            // World rotation is yaw 90 plus local (20, 30), that is (20, 120); the correction of
            // 10 on y gives (20, 130).
            Near(Fwd(20, 130), rot.transform.forward);
            // CopyAxis is expected to take only the yaw, 120.
            Near(Fwd(0, 120), axis.transform.forward);
            // After one 0.15 s step CopyRotOnDistance is halfway to the target rotation.
            Near(Quaternion.Slerp(Quaternion.identity, t.rotation, .5f) * Vector3.forward, onDistance.transform.forward);
            EngineLoop.Step(.15f);
            Near(t.forward, onDistance.transform.forward);
            t.Rotate(new Vector3(0, 3, 0), Space.World);
            EngineLoop.Run(.3f);
            // The 3-degree world turn is not followed: the forward stays at yaw 120. The roughly
            // 0.05 gap a 3-degree turn makes is five times the 0.01 tolerance, so the check can
            // tell the difference.
            Near(Fwd(20, 120), onDistance.transform.forward);
        }

        [Fact]
        public void CameraFacingComponentsUseTheMainCamera()
        {
            var cam = Add<Camera>(0, 5, -10);
            // The camera has the MainCamera tag and sits at (0, 5, -10).
            cam.tag = "MainCamera"; cam.orthographic = true;
            var look = Add<LookAtCamera>();
            var flat = Add<LookAtCamera>();
            flat.yOnly = flat.inversed = true;
            var corner = Add<PlaceSpriteInCorner>();
            var dir = Add<ApproximateCamDirection>(5, 5, 5);
            var target = Go(10, 5);
            var plane = Add<LookAtHorizontalPlane>();
            plane.target = target.transform; plane.correction = new Vector3(0, 10, 0);
            cam.transform.eulerAngles = new Vector3(45, 30, 0);
            EngineLoop.Step();

            // The forward points along the line from the camera to the object, (0, -5, 10).
            Near(new Vector3(0, -5, 10).normalized, look.transform.forward);
            // yOnly flattens that line to the horizontal and inversed turns it toward the camera,
            // giving (0, 0, -1).
            Near(new Vector3(0, 0, -1), flat.transform.forward);
            // In camera space the corner is at (4.44, 2.5), a ratio of about 16/9, one unit in
            // front.
            Near(new Vector3(4.44f, 2.5f, 1), cam.transform.InverseTransformPoint(corner.transform.position));
            Near(Vector3.zero, dir.transform.position);
            // The static forward keeps only the camera's 30 yaw.
            Near(Fwd(0, 30), ApproximateCamDirection.forward);
            Near(cam.transform.position, ApproximateCamDirection.camPos);
            // The target at (10, 5, 0) lies along +x from the origin, yaw 90, plus the correction
            // of 10.
            Near(100, plane.transform.eulerAngles.y);
            cam.transform.eulerAngles = new Vector3(45, 33, 0);
            UnityEngine.Object.Destroy(target);
            EngineLoop.Step();
            plane.transform.position = new Vector3(10, 0, 10);
            EngineLoop.Step();
            // The camera yaw moved from 30 to 33, but the approximate direction still reads 30.
            Near(30, dir.transform.eulerAngles.y);
            Near(190, plane.transform.eulerAngles.y);
            UnityEngine.Object.Destroy(dir.gameObject);
            EngineLoop.Step();
            // Once the only instance is destroyed, the static right is back to Vector3.right.
            Assert.Equal(Vector3.right, ApproximateCamDirection.right);
            cam.transform.eulerAngles = new Vector3(45, 87, 0);
            Add<ApproximateCamDirection>();
            EngineLoop.Step();
            // A fresh instance picks up the camera's 87 yaw after one step.
            Near(Fwd(0, 87), ApproximateCamDirection.forward);
        }

        [Fact]
        public void DistanceTriggersFireOnEnterStayAndExit()
        {
            var probe = Add<Probe>(5);
            var go = Go();
            var a = go.AddComponent<ActionByDistance>();
            var s = go.AddComponent<SendMessageByDistance>();
            // Both triggers measure the same probe with range 0.5 to 2.
            a.target = s.target = probe.transform; a.minRange = s.minRange = .5f; a.maxRange = s.maxRange = 2; s.ignoreAtInit = false;
            // onStayOut is a single space, a name the Probe has no method for, so staying outside
            // leaves no entry in probe.got.
            s.onEnter = "Enter"; s.onExit = "Exit"; s.onStayIn = "Stay"; s.onStayOut = " ";
            var log = new List<string>();
            a.onEnter.AddListener(() => log.Add("enter")); a.onExit.AddListener(() => log.Add("exit"));
            a.onStayIn.AddListener(() => log.Add("stay")); a.onStayOut.AddListener(() => log.Add("out"));
            // The probe visits x 5 (outside), 1.5 (inside), 1.5 again, 0.2 (under minRange) and 2.
            foreach (float x in new[] { 5, 1.5f, 1.5f, .2f, 2 })
            {
                probe.transform.position = new Vector3(x, 0, 0);
                EngineLoop.Step();
            }
            // The final position, exactly 2, logs "out" rather than "enter", so a distance equal
            // to maxRange counts as outside.
            Assert.Equal(new[] { "out", "enter", "stay", "exit", "out" }, log);
            // With ignoreAtInit false, the first step outside delivers "Exit" instead of being
            // skipped.
            Assert.Equal(new[] { "exit", "enter", "stay", "exit" }, probe.got);
        }
    }
}
