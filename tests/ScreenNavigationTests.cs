/*
 * Exercises the menu panel system: FrameMaster panels slide on and off a canvas, child elements
 * react to their panel gaining or losing focus, and back navigation walks a history of panels.
 * Panel builds each panel inactive, sets its fields, then activates it so Awake sees them; Child
 * adds UI children with RectTransforms. Tests focus panels, press keys or move the mouse, advance
 * the hand-stepped engine loop, and read anchored positions, canvas alphas, fill amounts and
 * callbacks. The constructor clears the static transition and popup flags so a test never starts
 * mid-transition or behind a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace SylaLio.Tests;

public class ScreenNavigationTests : IDisposable
{
    /// <summary>
    /// Root for every panel and loose UI element a test builds.
    /// </summary>
    readonly GameObject canvas;

    public ScreenNavigationTests()
    {
        EngineLoop.Reset();
        FrameMaster.transiting = false; // src statics outlive a session
        QuestionPOPUP.isOn = false;
        canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
    }

    public void Dispose() { EngineLoop.Reset(); }

    // Fields are set before Awake, as the inspector sets them.
    FrameMaster Panel(string name, WayIn way = WayIn.Top, bool disableWhenOut = true, bool skipStartPosition = false)
    {
        GameObject go = Child<RectTransform>(canvas.transform, name).gameObject;
        // Unity does not call Awake on an inactive object, so the fields set below are in place
        // when it runs on SetActive(true).
        go.SetActive(false);
        var fm = go.AddComponent<FrameMaster>();
        fm.wayIn = way; fm.disableWhenOut = disableWhenOut; fm.skipStartPosition = skipStartPosition;
        go.SetActive(true);
        return fm;
    }

    /// <summary>
    /// Children get a RectTransform because Pos casts the transform to one.
    /// </summary>
    static T Child<T>(Component parent, string name, float x = 0, float y = 0) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go.AddComponent<T>();
    }

    static void Visit(params FrameMaster[] panels)
    {
        // A full second after each focus lets its transition finish, so the next panel starts from
        // a settled state.
        foreach (FrameMaster p in panels) { p.FocusOnSelf(); EngineLoop.Run(1f); }
    }

    static void Escape()
    {
        // The key is held for one step and released, then a second passes for the resulting slide.
        Input.SetKey(KeyCode.Escape, true); EngineLoop.Step();
        Input.SetKey(KeyCode.Escape, false); EngineLoop.Run(1f);
    }

    static float Alpha(Graphic g) { return g.canvasRenderer.GetAlpha(); }
    static Vector2 Pos(Component c) { return ((RectTransform)c.transform).anchoredPosition; }

    static void Near(Vector2 expected, Vector2 actual)
    {
        // Half a unit of tolerance absorbs per-frame rounding of the eased slides.
        Assert.True((expected - actual).magnitude < 0.5f, "expected " + expected + " but was " + actual);
    }

    // Job 1: the focused panel enters from its wayIn side with Out Quart easing; the old one leaves the opposite way.
    [Theory]
    [InlineData(WayIn.Right, 1952, 0)]
    [InlineData(WayIn.Bottom, 0, -1112)]
    [InlineData(WayIn.Left, -1952, 0)]
    public void FocusSlidesInFromWayInAndTheOldPanelOutTheOppositeWay(WayIn way, float x, float y)
    {
        // a keeps the default Top entrance; only b's side varies.
        FrameMaster a = Panel("A"), b = Panel("B", way);
        var hidden = new Vector2(x, y);
        EngineLoop.Step();
        Visit(a);
        b.FocusOnSelf();
        Near(hidden * 0.8732f, Pos(b)); // first step at once: d = 1/30
        EngineLoop.Run(14 / 60f); // d = 0.5, eased 0.9375
        Near(hidden * 0.0625f, Pos(b));
        // The old panel moves by the same eased amount toward the opposite side.
        Near(-hidden * 0.9375f, Pos(a));
        EngineLoop.Run(1f);
        Near(Vector2.zero, Pos(b));
        Near(-hidden, Pos(a));
        // disableWhenOut defaults to true, so the panel that left is deactivated.
        Assert.False(a.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(Temporisation.Before, Temporisation.While, 0f, true, false)]
    [InlineData(Temporisation.While, Temporisation.Before, 0f, false, true)]
    [InlineData(Temporisation.After, Temporisation.While, 0.5f, false, false)]
    public void CallbacksAndSlidesFollowTemporisation(Temporisation incoming, Temporisation outgoing, float focusDelay, bool inWaits, bool outWaits)
    {
        FrameMaster a = Panel("A"), b = Panel("B");
        // a's outgoing and b's incoming timing decide which slide waits for the other.
        a.outcoming = outgoing; b.incomming = incoming;
        float focusAt = -1, exitAt = -1;
        b.onFocus += () => focusAt = Time.time;
        a.onExit += () => exitAt = Time.time;
        EngineLoop.Step();
        Visit(a);
        float t0 = Time.time;
        b.FocusOnSelf();
        EngineLoop.Run(0.25f);
        // inWaits means b is still at its hidden offset after 0.25 s; outWaits means a has not
        // moved yet.
        Assert.Equal(inWaits, Pos(b) == b.GetHiddenDecoil());
        Assert.Equal(outWaits, Pos(a) == Vector2.zero);
        EngineLoop.Run(1f);
        // With After, b's focus callback fires 0.5 s in, once the outgoing slide ends; in the
        // other cases it fires at once.
        Assert.Equal(focusDelay, focusAt - t0, 1);
        // The exit callback fires at once in every case.
        Assert.Equal(0f, exitAt - t0, 3);
        Near(Vector2.zero, Pos(b)); // the slide that ends first does not cut the other
        // b entered from Top, so a leaves downward to (0, -1112).
        Near(new Vector2(0, -1112), Pos(a));
    }

    [Fact]
    public void SkipStartPositionStartsShownAndRefocusNeitherReplaysNorCutsTheEntrance()
    {
        FrameMaster a = Panel("A", WayIn.Top, true, true), b = Panel("B");
        int focused = 0, bFocused = 0;
        a.onFocus += () => focused++;
        b.onFocus += () => bFocused++;
        // With skipStartPosition the panel is shown and focused at once, with no slide in, while b
        // stays inactive.
        EngineLoop.Run(2 / 60f);
        Near(Vector2.zero, Pos(a));
        Assert.True(a.hasFocus && a.gameObject.activeSelf && !b.gameObject.activeSelf);
        EngineLoop.Run(1f);
        Assert.Equal(1, focused);
        a.FocusOnSelf();
        // Refocusing the already focused panel neither moves it nor fires onFocus again.
        EngineLoop.Step();
        Near(Vector2.zero, Pos(a));
        EngineLoop.Run(1f);
        Assert.Equal(1, focused);
        b.FocusOnSelf();
        EngineLoop.Run(4 / 60f);
        // A second focus during b's own entrance does not restart it or fire onFocus again.
        b.FocusOnSelf();
        EngineLoop.Run(1f);
        Near(Vector2.zero, Pos(b));
        Assert.Equal(1, bFocused);
        Near(new Vector2(0, -1112), Pos(a)); // the refocus does not cut the other panel's exit
        Assert.False(a.gameObject.activeSelf);
    }

    [Fact]
    public void ReleasingAButtonNamedLikeAPanelFocusesItButNotDuringATransition()
    {
        FrameMaster a = Panel("A"), b = Panel("B");
        Input.DefineAxis("B");
        EngineLoop.Step();
        // With no step after the focus call, the first button release lands during a's entrance.
        a.FocusOnSelf();
        for (int i = 0; i < 2; i++)
        {
            Assert.Same(a, FrameMaster.currentFM);
            // The first release is ignored because a transition is running; the second, after a
            // settled second, focuses B.
            Input.SetButton("B", true); EngineLoop.Step();
            Input.SetButton("B", false); EngineLoop.Run(1f);
        }
        Assert.Same(b, FrameMaster.currentFM);
        a.incomming = Temporisation.Before; // B's exit ends 0.3 s before A's entrance
        a.onFocus += () => { };
        a.FocusOnSelf();
        // 0.6 s in, a's delayed entrance is still running, so this release is ignored and a stays
        // current.
        EngineLoop.Run(0.6f);
        Input.SetButton("B", true); EngineLoop.Step();
        Input.SetButton("B", false); EngineLoop.Run(1f);
        Assert.Same(a, FrameMaster.currentFM);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MaterialDecoilIndexesGraphicsAndSetsGlobals(bool bothShaders)
    {
        Shader.Register("SylaLio/UI/OffsetbyIndex");
        // Without the text shader, no graphic receives a material, so the index list is empty.
        if (bothShaders) Shader.Register("SylaLio/UI/TextOffsetByIndex");
        new GameObject("Manager").AddComponent<FrameMasterManager>().useMaterialDecoil = true;
        FrameMaster a = Panel("A"), b = Panel("B");
        Image image = Child<Image>(a, "image");
        Graphic[] graphics = { image, Child<Text>(image, "text"), Child<RawImage>(b, "raw") };
        EngineLoop.Step();
        Visit(a);
        // The index is per panel: image and text under a get 0, raw under b gets 1.
        Assert.Equal(bothShaders ? new[] { 0f, 0f, 1f } : new float[0], graphics.Where(g => g.material).Select(g => g.material.GetFloat("_Index")));
        if (bothShaders) Assert.Equal("SylaLio/UI/TextOffsetByIndex", graphics[1].material.shader.name);
        var moves = new List<Vector4>();
        Shader.GetGlobalVectorArray("_FrameMasterDecoils", moves);
        Assert.Equal(2, Shader.GetGlobalInt("_FrameMasterCount"));
        // The globals hold one offset per panel: a at rest and b at its Top hidden offset (0,
        // 1112).
        Assert.Equal(new[] { 0f, 0f, 0f, 1112f }, moves.SelectMany(m => new[] { m.x, m.y }).Select(v => (float)Math.Round(v)));
        Near(Vector2.zero, Pos(b)); // only move changes
    }

    [Fact]
    public void ScreenChangeFiresOnceAndSnapsPanels()
    {
        FrameMaster a = Panel("A"), b = Panel("B", WayIn.Right);
        var sizes = new List<Vector2Int>();
        OnVector2IntDelegate record = s => sizes.Add(s);
        ScreenManager.onScreenChange += record;
        EngineLoop.Step();
        Visit(a);
        // Hidden offsets follow the new size: b's Right offset becomes x 1312 instead of 1952.
        Screen.SetResolution(1280, 720, false, 60);
        EngineLoop.Run(0.5f);
        ScreenManager.onScreenChange -= record;
        // Stepping half a second after the resolution change yields exactly one notification.
        Assert.Equal(new[] { new Vector2Int(1280, 720) }, sizes);
        Near(Vector2.zero, Pos(a));
        Near(new Vector2(1312, 0), Pos(b));
    }

    // Job 2: elements fade, fill and move with their panel (subscribed once it has been shown).
    [Fact]
    public void ElementsFollowTheirPanelsFocus()
    {
        FrameMaster a = Panel("A"), b = Panel("B");
        Image image = Child<Image>(a, "image");
        image.gameObject.AddComponent<ComeIn_Fade>();
        Text text = Child<Text>(image, "text");
        // ComeIn_UIFill works on an Image on its own object, read back through GetComponent.
        Image fill = Child<ComeIn_UIFill>(a, "fill").GetComponent<Image>();
        Transform mover = Child<ComeIn_Transform>(a, "mover", 100, 50).transform;
        EngineLoop.Step();
        Visit(a);
        b.FocusOnSelf();
        EngineLoop.Run(8 / 60f); // 9/18 of the 0.3 s fill, eased 0.5
        Assert.Equal(0.5f, fill.fillAmount, 3);
        EngineLoop.Run(1f);
        // Fade covers the image and its child text; the fill empties with its panel.
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { Alpha(image), Alpha(text), fill.fillAmount });
        // The mover ends 1112 above its rest position once its panel has left.
        Near(new Vector2(100, 1162), mover.localPosition);
        Visit(a);
        // Refocusing restores full alpha, a full fill and the mover's rest position.
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { Alpha(image), Alpha(text), fill.fillAmount });
        Near(new Vector2(100, 50), mover.localPosition);
    }

    [Fact]
    public void FadeWaitsItsPositionDelayAndAQuickExitCancelsIt()
    {
        FrameMaster a = Panel("A"), b = Panel("B");
        var fade = Child<ComeIn_Fade>(a, "image", 200);
        fade.delay = 0.1f;
        // The element's x of 200 times 0.001 adds 0.2 s to its own 0.1 s delay, 0.3 s in all.
        fade.localPosAffectDelay = new Vector2(0.001f, 0);
        Image image = fade.gameObject.AddComponent<Image>();
        EngineLoop.Step();
        Visit(a, b);
        a.FocusOnSelf();
        EngineLoop.Run(0.75f); // shown at 0.5 + 0.3 s
        Assert.Equal(0f, Alpha(image));
        EngineLoop.Run(0.2f);
        // Part way through the fade, alpha is between its ends.
        Assert.InRange(Alpha(image), 0.3f, 0.6f);
        Visit(b);
        a.FocusOnSelf();
        // Leaving after 0.6 s, before the delayed fade starts at 0.8 s, cancels it, so the image
        // stays at 0 alpha.
        EngineLoop.Run(0.6f);
        Visit(b);
        Assert.Equal(0f, Alpha(image));
    }

    [Fact]
    public void BlinkRunsUntilExit()
    {
        FrameMaster a = Panel("A", WayIn.Top, false), b = Panel("B");
        Image image = Child<Image>(a, "image");
        image.gameObject.AddComponent<ComeIn_Fade_Blink>();
        EngineLoop.Run(0.5f);
        // Unfocused, the blinking image stays invisible.
        Assert.Equal(0f, Alpha(image));
        a.FocusOnSelf(); // shown 0.5 s later: on for 0.3 + 0.6 s, off for 0.3 + 0.3 s
        var seen = new List<float>();
        // Samples at 1.1, 1.8 and 2.5 s land in on, off and on phases.
        foreach (float wait in new[] { 1.1f, 0.7f, 0.7f }) { EngineLoop.Run(wait); seen.Add(Alpha(image)); }
        b.FocusOnSelf();
        EngineLoop.Run(3f);
        seen.Add(Alpha(image));
        // After exit the blink stops and the image stays off.
        Assert.Equal(new[] { 1f, 0f, 1f, 0f }, seen);
    }

    [Fact]
    public void OnComeListsApplyAtStartOnFocusOnDisableAndOnExit()
    {
        FrameMaster a = Panel("A", WayIn.Top, false), b = Panel("B");
        Image x = Child<Image>(canvas.transform, "x"), y = Child<Image>(canvas.transform, "y");
        var behaviours = Child<BehaviourOnCome>(a, "element");
        behaviours.EnableOnCome.Add(x); behaviours.DisableOnCome.Add(y);
        behaviours.DisableOnExit.Add(x); behaviours.EnableOnExit.Add(y);
        int come = 0, exit = 0;
        behaviours.uOnCome.AddListener(() => come++);
        behaviours.uOnExit.AddListener(() => exit++);
        var objects = behaviours.gameObject.AddComponent<GameObjectOnCome>();
        objects.EnableOnCome.Add(x.gameObject); objects.DisableOnExit.Add(x.gameObject);
        Func<string> state = () => (x.enabled ? "X" : "x") + (y.enabled ? "Y" : "y") + (x.gameObject.activeSelf ? "G" : "g");
        var seen = new List<string>();
        // Before focus the exit lists are already applied: x disabled and inactive, y enabled.
        EngineLoop.Step(); seen.Add(state());
        Visit(a); seen.Add(state());
        // Disabling the components applies the exit lists, and re-enabling them while the panel is
        // focused applies the come lists again.
        behaviours.enabled = objects.enabled = false; seen.Add(state());
        behaviours.enabled = objects.enabled = true; seen.Add(state());
        Visit(b); seen.Add(state());
        Assert.Equal(new[] { "xYg", "XyG", "xYg", "XyG", "xYg" }, seen);
        // come counts focus and re-enable; exit counts start, disable and the final exit.
        Assert.Equal(new[] { 2, 3 }, new[] { come, exit });
        objects.SetActiveReverse(false);
        Assert.True(objects.gameObject.activeSelf);
    }

    [Fact]
    public void ShowPlaysItsClipAndSelectsItsObject()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Audio").AddComponent<AudioManager>();
        FrameMaster a = Panel("A", WayIn.Top, false);
        AudioClip music = AudioClip.Create("music", 441000, 1, 44100, false), sound = AudioClip.Create("sound", 44100, 1, 44100, false);
        var musicOn = Child<AudioOnCome>(a, "music");
        musicOn.isMusic = true; musicOn.clip = music;
        var soundOn = Child<AudioOnCome>(a, "sound", 10, 20);
        // followMe makes the sound play at the element's position, checked below.
        soundOn.clip = sound; soundOn.followMe = true;
        var target = new GameObject("target");
        Child<SelectUIOnCome>(a, "select").toSelect = target;
        EngineLoop.Step();
        a.FocusOnSelf();
        EngineLoop.Run(0.6f);
        // Once the panel is shown, its select element becomes the event system's selection.
        Assert.Same(target, EventSystem.current.currentSelectedGameObject);
        AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        Near(soundOn.transform.position, sources.Single(s => s.clip == sound && s.isPlaying).transform.position);
        EngineLoop.Run(2.5f); // 1 s crossfade, maybe behind a clip left queued by another test
        Assert.Contains(sources, s => s.clip == music && s.isPlaying && s.volume == 1f);
    }

    // Job 3: Escape, or a click in the focused panel, goes back; the current one leaves the way it came.
    [Fact]
    public void EscapeOrAClickInTheFocusedPanelGoesBack()
    {
        FrameMaster a = Panel("A", WayIn.Top, false), b = Panel("B", WayIn.Right);
        var backA = Child<Frame_ReturnBTClickable>(Child<RectTransform>(a, "row"), "back");
        var backB = Child<Frame_ReturnBTClickable>(b, "back");
        EngineLoop.Step();
        Visit(a, b);
        // Escape from B returns to A, and B leaves to the right, the way it came, and is
        // deactivated.
        Escape();
        Assert.Same(a, FrameMaster.currentFM);
        Near(new Vector2(1952, 0), Pos(b));
        Assert.False(b.gameObject.activeSelf);
        Visit(b);
        // A click on a's back button does nothing while b is focused, even though the button sits
        // under a nested row.
        backA.OnPointerClick(new PointerEventData(null));
        EngineLoop.Run(1f);
        Assert.Same(b, FrameMaster.currentFM);
        backB.OnPointerClick(new PointerEventData(null));
        EngineLoop.Run(1f);
        Assert.Same(a, FrameMaster.currentFM);
    }

    [Fact]
    public void BackFollowsTheCutHistoryAndItsGuards()
    {
        FrameMaster a = Panel("A"), b = Panel("B"), c = Panel("C");
        List<FrameMaster> cancelled = new List<FrameMaster>(), current = new List<FrameMaster>();
        FocusOnTarget record = (m, w) => cancelled.Add(m);
        Frame_ReturnBT.onReturnCancelled += record;
        EngineLoop.Step();
        // Focusing b again cuts c from the history.
        Visit(a, b, c, b); // history A, B
        QuestionPOPUP.isOn = true;
        // With the popup open, the return is cancelled and reported with b.
        Escape(); current.Add(FrameMaster.currentFM);
        QuestionPOPUP.isOn = false;
        b.autoReturnAllowed = false;
        // autoReturnAllowed false blocks the return without a cancel report, so only two cancels
        // are recorded.
        Escape(); current.Add(FrameMaster.currentFM);
        b.autoReturnAllowed = true;
        Escape(); current.Add(FrameMaster.currentFM);
        // With an empty history the return is cancelled, reported with a.
        Escape(); current.Add(FrameMaster.currentFM);
        Frame_ReturnBT.onReturnCancelled -= record;
        Assert.Equal(new[] { b, b, a, a }, current);
        Assert.Equal(new[] { b, a }, cancelled);
    }

    [Theory]
    [InlineData(true, 400, true)]
    [InlineData(false, 400, false)]
    [InlineData(true, -400, false)]
    public void SwipeOverAFocusedPanelPressesTheButton(bool focused, float dx, bool pressed)
    {
        FrameMaster a = Panel("A", WayIn.Top, false);
        var slide = Child<Frame_SlideButton>(a, "slide");
        slide.swipe = WayIn.Right;
        EngineLoop.Step();
        if (focused) Visit(a);
        Input.SetMousePosition(new Vector3(500, 500)); Input.SetMouseButton(0, true); EngineLoop.Step();
        // The press and release are one step apart, moving 400 units sideways and 20 up.
        Input.SetMousePosition(new Vector3(500 + dx, 520)); Input.SetMouseButton(0, false);
        var states = new List<ButtonState>();
        for (int i = 0; i < 3; i++) { EngineLoop.Step(); states.Add(slide.GetComponent<ITactileButton>().state); }
        // A right swipe over the focused panel gives released for one step, then up; an unfocused
        // panel or a left swipe stays up.
        Assert.Equal(new[] { pressed ? ButtonState.released : ButtonState.up, ButtonState.up, ButtonState.up }, states);
    }
}
