/*
 * Drives the touch and input components through the simulated EngineLoop and a fake Input,
 * checking what reaches InputManager and the UI transforms. Tests build RectTransform objects
 * under the canvas with Ui, set private serialized fields by reflection with Set, and call pointer
 * handlers directly with PointerEventData from P. Step advances one frame of 1/60 s unless given
 * another length. Presses at screen (960,540) land on controls left at the canvas centre.
 * EngineLoop is reset before the canvas is made and again on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SylaLio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace SylaLio.Tests;

public class InputTouchTests : IDisposable
{
    readonly Transform canvas;
    public InputTouchTests() { EngineLoop.Reset(); canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform; }
    public void Dispose() { EngineLoop.Reset(); }

    static void Step(float dt = 1f / 60) { EngineLoop.Step(dt); }

    static GameObject Ui(Transform parent, float w, float h, params Type[] comps)
    {
        var go = new GameObject("Ui", typeof(RectTransform));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        foreach (Type t in comps) go.AddComponent(t);
        return go;
    }

    static PointerEventData P(float x, float y, int id = 1) { return new PointerEventData(null) { position = new Vector2(x, y), pointerId = id }; }

    // Sets a field as the inspector would, private [SerializeField] ones included.
    static void Set(object o, string field, object value)
    {
        // GetField with NonPublic does not return private fields declared on a base class, so the
        // loop climbs base types until one declares the field.
        Type t = o.GetType();
        while (t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null) t = t.BaseType;
        t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }

    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " but was " + actual); }
    static void Near(float x, float y, Vector3 actual) { Near(new Vector3(x, y), actual); }

    /// <summary>
    /// A 200x100 joystick with a 40x40 pad placed at the given local offset. The reading is that
    /// offset divided by the half sizes 100 and 50.
    /// </summary>
    TactileJoystick Joystick(string axis, bool array, float x, float y)
    {
        var joy = Ui(canvas, 200, 100).AddComponent<TactileJoystick>();
        Set(joy, "inputAxisName", axis);
        Set(joy, "array", array);
        joy.pad = Ui(joy.transform, 40, 40).transform; joy.pad.localPosition = new Vector2(x, y);
        return joy;
    }

    // Job 1: a pad at (50,-25) in a 200x100 joystick reads (0.5,-0.5); PlayerExemple moves by it and
    // Scroll_joysticksource puts its 100 handle at a quarter of the 400 bar's -150..150 range.
    [Fact]
    public void JoystickDrivesUnifiedAxisPlayerAndScrollHandle()
    {
        Joystick("move", true, 50, -25);
        var player = Ui(canvas, 50, 50, typeof(Image)).AddComponent<PlayerExemple>();
        player.speed = 10;
        var handle = Ui(Ui(canvas, 50, 400).transform, 50, 100).AddComponent<Scroll_joysticksource>();
        handle.joystickName = "move_player1";
        // The player moves by speed times the reading with no frame-time factor, so it ends at
        // 960+5 and 540-5.
        Step();
        Near(0.5f, -0.5f, InputManager.GetVector2Axis("move", 1));
        Near(965, 535, player.transform.position);
        Near(0, -75, handle.transform.localPosition);
    }

    [Fact]
    public void AxesSumClampAndSkipUndefinedOrDisabledSources()
    {
        // The second aim joystick is disabled and adds nothing. Aim sums 0.8 from the joystick and
        // 1 from the aim_horizontal axis, giving 1.8 unclamped and 1 when clamped; the trailing
        // false turns clamping off.
        Joystick("aim", false, 80, 0);
        Joystick("aim", false, 0, 50).enabled = false;
        // The array joysticks split by player: player 2's (-1,0) joins move_vertical_2's -0.5,
        // while player 1's (1,0) stays apart. Undefined names read zero and false.
        Joystick("move", true, 100, 0);
        Set(Joystick("move", true, -100, 0), "player", 2);
        Input.SetAxis("aim_horizontal", 1); Input.SetAxis("move_vertical_2", -0.5f);
        Step();
        Near(1, 0, InputManager.GetVector2Axis("aim")); Near(1.8f, 0, InputManager.GetVector2Axis("aim", false));
        Near(-1, -0.5f, InputManager.GetVector2Axis("move", 2, false)); Near(0, 0, InputManager.GetVector2Axis("none"));
        Assert.False(InputManager.GetButton("none", ButtonState.up));
    }

    [Fact]
    public void InputManagerButtonGoesPressedDownReleasedUp()
    {
        Input.SetButton("Fire", true);
        var seen = new ButtonState[4];
        // Held for two frames and released on the third, the button passes through pressed, down,
        // released and up. The player-3 read of Fire agrees with the plain one.
        for (int i = 0; i < 4; i++)
        {
            if (i == 2) Input.SetButton("Fire", false);
            Step();
            Assert.True(InputManager.GetButtonState(ref seen[i], "Fire"));
            Assert.True(InputManager.GetButton("Fire", seen[i]) && InputManager.GetButton("Fire", 3, seen[i]));
        }
        Assert.Equal(new[] { ButtonState.pressed, ButtonState.down, ButtonState.released, ButtonState.up }, seen);
    }

    [Fact]
    public void PlayerTwoJumpsToJumpHeightAndBackToItsFloorInOneSecond()
    {
        var player = Ui(canvas, 50, 50, typeof(Image)).AddComponent<PlayerExemple>();
        player.player = 2;
        Input.SetButton("Jump", true);
        EngineLoop.Run(0.5f); Near(0, 100, player.transform.localPosition);
        EngineLoop.Run(0.5f); Near(0, 0, player.transform.localPosition);
        Near(Vector3.one, player.transform.localScale); Assert.Equal(new Color(0.5f, 1, 0, 1), player.GetComponent<Image>().color);
    }

    // Job 2: a tapped tactile button and a dragged pad reach InputManager.
    [Fact]
    public void TactileButtonTapAndDraggedPadReachInputManager()
    {
        var button = Ui(canvas, 100, 100).AddComponent<ITactileButton>();
        var pad = Joystick("move", false, 0, 0).pad.gameObject.AddComponent<ITactileDraggable>();
        Step();
        // The button is pressed at its centre. The pad is pressed with pointer 2 and dragged by
        // (50,-25), which reads as (0.5,-0.5). The release at (1000,580) is 40 px off on each
        // axis, inside the 100 px button, so the cycle includes released.
        button.OnPointerDown(P(960, 540)); pad.OnPointerDown(P(900, 500, 2)); pad.OnDrag(P(950, 475, 2));
        var seen = new ButtonState[4];
        for (int i = 0; i < 4; i++)
        {
            if (i == 2) button.OnPointerUp(P(1000, 580));
            Step();
            foreach (ButtonState s in Enum.GetValues(typeof(ButtonState)))
                if (InputManager.GetButton("Fire", s)) seen[i] = s;
        }
        Assert.Equal(new[] { ButtonState.pressed, ButtonState.down, ButtonState.released, ButtonState.up }, seen);
        Near(0.5f, -0.5f, InputManager.GetVector2Axis("move"));
        // After release, 0.1 s brings the pad back so the axis reads zero.
        pad.OnPointerUp(P(950, 475, 2)); EngineLoop.Run(0.1f); Near(0, 0, InputManager.GetVector2Axis("move"));
    }

    [Fact]
    public void TactileButtonFollowsOnePointerAnimatesAndResetsWhenDisabled()
    {
        var button = Ui(canvas, 100, 100).AddComponent<ITactileButton>();
        // Pressing shrinks the button to 0.95 at once. A second pointer's down and up are ignored
        // because the button follows pointer 1, so Fire for player 3 stays down.
        Set(button, "array", true); Set(button, "player", 3);
        button.onupheave = TactileBehaviour.rescale;
        Step(0.1f);
        button.OnPointerDown(P(960, 540)); Near(Vector3.one * 0.95f, button.transform.localScale);
        button.OnPointerDown(P(960, 540, 2)); button.OnPointerUp(P(960, 540, 2)); EngineLoop.Run(0.2f, 0.1f);
        Assert.True(InputManager.GetButton("Fire", 3, ButtonState.down));
        // Releasing far outside at (0,0) skips released, goes straight to up and restores the
        // scale.
        button.OnPointerUp(P(0, 0));
        Assert.Equal(ButtonState.up, button.state); Near(Vector3.one, button.transform.localScale);
        // Disabling while held resets the state to up without InputManager reporting an up for
        // player 3.
        button.OnPointerDown(P(960, 540)); EngineLoop.Run(0.2f, 0.1f); button.enabled = false;
        Assert.Equal(ButtonState.up, button.state); Assert.False(InputManager.GetButton("Fire", 3, ButtonState.up));

        var squeezed = Ui(canvas, 100, 100).AddComponent<ITactileClass>();
        squeezed.ondownbheave = TactileBehaviour.squeeze;
        // Squeeze stretches x and z to 1.025 and y to 0.95 on press, and is back to 1 after 0.075
        // s.
        Step(0.075f); squeezed.OnPointerDown(P(960, 540));
        Near(new Vector3(1.025f, 0.95f, 1.025f), squeezed.transform.localScale);
        Step(0.075f); Near(Vector3.one, squeezed.transform.localScale);
    }

    // On a canvas scaled by 2 a release 80 px off the 100 px button's centre is inside. Hidden
    // while held, then shown, it keeps no stale state and takes a new pointer.
    [Fact]
    public void ScaledButtonReleasesInsideAndHidingForgetsTheHeldPress()
    {
        var scaled = Ui(canvas, 0, 0).transform; scaled.localScale = Vector3.one * 2;
        var button = Ui(scaled, 100, 100).AddComponent<ITactileButton>();
        Step();
        button.OnPointerDown(P(960, 540)); EngineLoop.Run(0.1f);
        button.OnPointerUp(P(1040, 620)); Step(); Assert.Equal(ButtonState.released, button.state);
        button.OnPointerDown(P(960, 540)); button.Hide(0); Step(); button.Show(0);
        Assert.Equal(ButtonState.up, button.state);
        // Pointer 2 is used so the accepted press cannot be the forgotten pointer 1.
        Step(); button.OnPointerDown(P(960, 540, 2)); Step(); Assert.Equal(ButtonState.pressed, button.state);
    }

    [Theory]
    [InlineData(false, false, false, false, 30f, 0f, 100f, 0f, 30f, 0f)]
    [InlineData(true, false, true, false, 0f, 0f, 30f, 20f, 0f, -20f)]
    [InlineData(false, true, false, false, 0f, 0.5f, 10f, 5f, 20f, 0f)]
    [InlineData(false, false, false, true, 0f, 0f, 300f, 0f, 100f, 0f)]
    [InlineData(true, false, false, true, 0f, 0f, 0f, 300f, 0f, 50f)]
    public void DraggedPadFollowsLocksInvertsScalesAndClamps(bool lockX, bool lockY, bool invert, bool fit, float max, float sens, float dx, float dy, float x, float y)
    {
        var pad = Ui(Ui(canvas, 200, 100).transform, 40, 40).AddComponent<ITactileDraggable>();
        pad.lockX = lockX; pad.lockY = lockY; pad.invert = invert; pad.fitInParent = fit; pad.maxDistance = max;
        if (sens != 0) Input.SetAxis("sensivity_horizontal", sens);
        Step();
        // Rows: maxDistance 30 clamps a 100 px drag to 30. lockX with invert keeps x at 0 and
        // flips y to -20. A sensivity_horizontal of 0.5 turns 10 px into 20. With maxDistance 0,
        // only fitInParent limits the pad, to the parent's half sizes 100 and 50.
        pad.OnPointerDown(P(500, 500)); pad.OnDrag(P(500 + dx, 500 + dy));
        Near(x, y, pad.transform.localPosition);
    }

    // Left at (0,60), a drag of (100,0) reaches (100,60): clamped to 100 along it.
    [Fact]
    public void PadLeftOffsetClampsTowardItsDraggedPosition()
    {
        var pad = Ui(Ui(canvas, 200, 100).transform, 40, 40).AddComponent<ITactileDraggable>();
        pad.returnToOrigin = false; pad.maxDistance = 100;
        Step();
        pad.OnPointerDown(P(500, 500)); pad.OnDrag(P(500, 560)); pad.OnPointerUp(P(500, 560));
        // With returnToOrigin off, the pad stays at (0,60). The target (100,60) is about 116.6
        // long, and scaling it by 100/116.6 gives (85.75,51.45).
        pad.OnPointerDown(P(500, 500)); pad.OnDrag(P(600, 500));
        Near(85.75f, 51.45f, pad.transform.localPosition);
    }

    [Fact]
    public void FreeStickAppearsUnderTheFingerClampsDragsOriginAndReturns()
    {
        var stick = Ui(canvas, 800, 800).AddComponent<ITacticleFreeDraggable>();
        stick.Origin = Ui(stick.transform, 100, 100, typeof(Image)).transform;
        stick.Handle = Ui(stick.Origin, 50, 50, typeof(Image)).transform;
        stick.SideBar = Ui(stick.Origin, 10, 100, typeof(Image)).transform;
        stick.defaultValue = 0.5f; Set(stick, "takesBump", stick.Handle);
        CanvasRenderer shade = stick.Handle.GetComponent<Image>().canvasRenderer;
        // The handle is hidden at alpha 0 until a press, then fades to 1 within 0.35 s.
        Step(); Assert.Equal(0f, shade.GetAlpha());
        stick.OnPointerDown(P(1000, 600)); EngineLoop.Run(0.35f); Assert.Equal(1f, shade.GetAlpha());
        // The stick reaches 200 px: a 100 px drag reads 0.5 and a 250 px drag clamps to 1 with the
        // origin fixed. With distClampMode off, a 300 px drag pulls the origin 100 px along,
        // keeping the handle 200 px away.
        stick.OnDrag(P(1100, 600)); Near(0.5f, 0, stick.axisValue);
        stick.OnDrag(P(1250, 600)); Near(1, 0, stick.axisValue); Near(1000, 600, stick.Origin.position);
        stick.distClampMode = false;
        stick.OnDrag(P(1300, 600)); Near(1100, 600, stick.Origin.position);
        // Moving back near the origin and waiting 0.35 s settles the reading at 0.
        stick.OnDrag(P(1105, 600)); EngineLoop.Run(0.35f); Near(0, 0, stick.axisValue);
    }

    [Fact]
    public void ZoneShowsItsControlsWhereAPressStartsInsideIt()
    {
        // Scaled by 2, the 200 px zone spans 400 screen px.
        var scaled = Ui(canvas, 0, 0).transform; scaled.localScale = Vector3.one * 2;
        var zone = Ui(scaled, 200, 200).AddComponent<ITactileZone>();
        var button = Ui(zone.transform, 50, 50).AddComponent<ITactileButton>();
        zone.toEnable = new ITactileClass[] { button };
        Step(); Assert.False(button.enabled);
        // A touch at (100,100) is outside the 760..1160 by 340..740 area the scaled zone covers,
        // so nothing shows. With two touches inside, the button appears at the second one's point.
        Input.SetTouches(new Touch { position = new Vector2(100, 100) }); Step(); Assert.False(button.enabled);
        Input.SetTouches(new Touch { position = new Vector2(800, 400) }, new Touch { fingerId = 1, position = new Vector2(1100, 700) });
        Step(); Assert.True(button.enabled); Near(1100, 700, button.transform.position);
        // Shown controls stay put; with disableWhenNoTap they hide once nothing is held.
        Input.SetTouches(); Input.SetMousePosition(new Vector3(900, 450)); Input.SetMouseButton(0, true);
        Step(); Near(1100, 700, button.transform.position);
        zone.disableWhenNoTap = true; Input.SetMouseButton(0, false); Step(); Assert.False(button.enabled);
        Input.SetMouseButton(0, true); Step(); Assert.True(button.enabled); Near(900, 450, button.transform.position);
        Step(); Assert.True(button.enabled);
    }

    [Fact]
    public void JoystickTextShowsTheDominantAxisCutToFourCharacters()
    {
        // x reads -1/3 and y reads 0.2, so x is shown, cut to "-0.33". At (10,40), y reads 0.8 and
        // wins.
        var joy = Joystick("move", false, -100 / 3f, 10);
        joy.textValue = Ui(canvas, 100, 30, typeof(Text)).GetComponent<Text>();
        Step(); Assert.Equal("-0.33", joy.textValue.text);
        joy.pad.localPosition = new Vector2(10, 40); Step(); Assert.Equal("0.8", joy.textValue.text);
    }

    // The dot starts at x 30, its place when on, where the fill is (100 - 30) / 100; off, -30 and 0.
    [Fact]
    public void ToggleLoadsThenTapFlipsSlidesDotFillsSavesAndReportsState()
    {
        var toggle = Ui(canvas, 100, 40).AddComponent<nToggle>();
        toggle.dot = Ui(toggle.transform, 30, 30).transform; toggle.dot.localPosition = new Vector2(30, 0);
        toggle.toggleFill = Ui(toggle.transform, 100, 40, typeof(Image)).GetComponent<Image>();
        toggle.valueName = "sound"; toggle.saveInPlayerPrefs = true;
        PlayerPrefs.SetInt("sound", 1);
        // The saved 1 loads as on. Tapping flips it off and writes 0.
        Step(); Near(30, 0, toggle.dot.localPosition); Assert.Equal(0.7f, toggle.toggleFill.fillAmount, 3);
        toggle.OnPointerDown(P(960, 540)); toggle.OnPointerUp(P(960, 540)); EngineLoop.Run(0.2f);
        Near(-30, 0, toggle.dot.localPosition); Assert.Equal(0f, toggle.toggleFill.fillAmount, 3);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        // While the toggle exists, GetState reads it rather than PlayerPrefs, so the fresh 1 is
        // ignored. Once the toggle is destroyed and a frame passes, the saved 1 is read. Unknown
        // names are false.
        PlayerPrefs.SetInt("sound", 1); Assert.False(nToggle.GetState("sound"));
        UnityEngine.Object.Destroy(toggle.gameObject);
        Step(); Assert.True(nToggle.GetState("sound")); Assert.False(nToggle.GetState("none"));
    }

    [Fact]
    public void SceneButtonLoadsOnItsOwnPointersReleaseOnlyOnce()
    {
        var button = Ui(canvas, 100, 100).AddComponent<SceneButton>();
        button.sceneToGo = "Level";
        Step();
        // A release from pointer 2 loads nothing. Pointer 1's release loads Level, and a later tap
        // with a new target does not load again.
        button.OnPointerDown(P(960, 540)); button.OnPointerUp(P(960, 540, 2)); Assert.Null(SceneManager.lastLoadedScene);
        button.OnPointerUp(P(960, 540)); button.sceneToGo = "Other";
        button.OnPointerDown(P(960, 540)); button.OnPointerUp(P(960, 540));
        Assert.Equal("Level", SceneManager.lastLoadedScene);
    }

    // Presses at (960,800), releases `seconds` later moved by (dx,dy); counts the swipes fired.
    static int Swipe(bool touch, float dx, float dy, float seconds, WayIn way = WayIn.Bottom)
    {
        int fired = 0;
        var swipe = new GameObject().AddComponent<SwipeEvent>();
        swipe.swipe = way;
        swipe.unityEvent.AddListener(() => fired++);
        Vector2 from = new Vector2(960, 800), to = from + new Vector2(dx, dy);
        // Touch runs use finger 3 with Began and then Ended phases; mouse runs hold and release
        // button 0 at the two positions. Half a second more runs after release before the count is
        // read.
        if (touch) Input.SetTouches(new Touch { fingerId = 3, position = from, phase = TouchPhase.Began });
        else { Input.SetMousePosition(from); Input.SetMouseButton(0, true); }
        Step();
        if (touch) Input.SetTouches(new Touch { fingerId = 3, position = to, phase = TouchPhase.Ended });
        else { Input.SetMousePosition(to); Input.SetMouseButton(0, false); }
        Step(seconds); EngineLoop.Run(0.5f);
        return fired;
    }

    // Job 3: a slow 400 px downward mouse drag is longer than 300 px and fires once.
    [Fact]
    public void LongDownwardMouseDragFiresTheSwipeOnce()
    {
        Assert.Equal(1, Swipe(false, 0, -400, 1));
    }

    // 150 px in 0.1 s is 1500 px/s; in 0.2 s only 750 px/s; 90 px is too short at any speed.
    [Theory]
    [InlineData(true, 0f, -150f, 0.1f, 1)]
    [InlineData(true, 0f, -150f, 0.2f, 0)]
    [InlineData(true, 0f, -90f, 0.01f, 0)]
    [InlineData(false, 400f, 0f, 1f, 0)]
    [InlineData(false, -100f, 400f, 1f, 1, WayIn.Top)]
    [InlineData(false, 400f, 100f, 1f, 1, WayIn.Right)]
    public void SwipeNeedsItsDirectionAndLengthOrSpeed(bool touch, float dx, float dy, float seconds, int fired, WayIn way = WayIn.Bottom)
    {
        // The way must match: 400 right fails Bottom, (-100,400) fires Top and (400,100) fires
        // Right, the smaller cross movement not stopping either.
        Assert.Equal(fired, Swipe(touch, dx, dy, seconds, way));
    }

    [Fact]
    public void FreeDragableKeepsGrabOffsetSnapsToCentreAndStaysInParent()
    {
        var drag = Ui(Ui(canvas, 1000, 600).transform, 100, 100).AddComponent<FreeDragable>();
        drag.transform.localPosition = new Vector2(200, 0);
        Vector2 reported = new Vector2(1, 1); drag.onPositionChanged = v => reported = v;
        // Grabbed 20 right and 10 up of its centre, the drag reports centre positions: (1380,650)
        // less that offset gives local (400,100). Near the parent centre it snaps to (0,0), and
        // far out it is held at the half sizes 500 and -300.
        drag.OnPointerDown(P(1180, 550)); drag.OnDrag(P(1380, 650)); Near(400, 100, reported);
        drag.OnDrag(P(1000, 560)); Near(0, 0, reported);
        drag.OnDrag(P(2000, 100)); Near(500, -300, drag.transform.localPosition);
    }

    [Fact]
    public void InputLossLocksCursorAndReplacesLostSelection()
    {
        var es = new GameObject().AddComponent<EventSystem>();
        GameObject first = new GameObject(), off = new GameObject(), fallback = new GameObject();
        off.SetActive(false); es.firstSelectedGameObject = first;
        new GameObject().AddComponent<HandleInputLoss>().defaultObjects = new List<GameObject> { off, fallback };
        // Vertical input locks the cursor and selects firstSelectedGameObject; Return unlocks it.
        Input.SetAxis("Vertical", 0.5f); Step();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState); Assert.Same(first, es.currentSelectedGameObject);
        Input.SetAxis("Vertical", 0); Step(); Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Input.SetKey(KeyCode.Return, true); Step(); Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // With the selection inactive or null, the first active entry of defaultObjects is chosen;
        // off is skipped because it is inactive.
        first.SetActive(false); Step(); Assert.Same(fallback, es.currentSelectedGameObject);
        es.SetSelectedGameObject(null); Step(); Assert.Same(fallback, es.currentSelectedGameObject);
    }

    [Fact]
    public void FirstSelectShowsTextThenRestoresOrRemovesItself()
    {
        var es = new GameObject().AddComponent<EventSystem>();
        var field = new GameObject().AddComponent<InputFieldOnFirstSelect>();
        var input = field.GetComponent<InputField>();
        input.text = "old";
        int raised = 0; field.onFirstSelect.AddListener(() => raised++);
        // Selecting shows the prompt text and deselecting restores the old text. Text typed in
        // between is kept. After a frame the component has removed itself, having raised
        // onFirstSelect on both selections.
        es.SetSelectedGameObject(field.gameObject); Assert.Equal("new input here", input.text);
        es.SetSelectedGameObject(null); Assert.Equal("old", input.text);
        es.SetSelectedGameObject(field.gameObject); input.text = "typed"; es.SetSelectedGameObject(null); Step();
        Assert.Equal("typed", input.text); Assert.Equal(2, raised); Assert.Null(field.GetComponent<InputFieldOnFirstSelect>());
    }

    [Fact]
    public void TextFollowsConnectedJoypadThenPlatform()
    {
        var hint = Ui(canvas, 100, 30, typeof(Text)).AddComponent<TextByInput>();
        hint.android = "Tap"; hint.keyboard = "Keys"; hint.joypad = "Pad";
        Text text = hint.GetComponent<Text>();
        // An empty joystick name counts as no pad, so the keyboard text shows. On iPhone the
        // android text shows, and a named pad wins over the platform.
        Input.SetJoystickNames(""); Step(); Assert.Equal("Keys", text.text);
        Application.SetPlatform(RuntimePlatform.IPhonePlayer); Step(); Assert.Equal("Tap", text.text);
        Input.SetJoystickNames("", "X"); Step(); Assert.Equal("Pad", text.text);
    }
}
