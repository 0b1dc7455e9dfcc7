/*
 * Tests the tween extension methods on Transform, Image and Text, the FadeManager, and the fill
 * and on-enable components. Each test steps EngineLoop by fixed amounts of time, then checks
 * positions, angles, scales, colours and fill amounts against eased values worked out by hand. The
 * Near overloads compare with tolerances because eased values are sampled at frame ends. Go builds
 * a transform, optionally under a parent placed at a given point. Ui adds one component on a
 * RectTransform child, and Canvas makes a root holding a Canvas. Reset runs before and after each
 * test.
 */
using System;
using System.Collections.Generic;
using SylaLio.Fade;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace SylaLio.Tests;

public class TweenFadeTests : IDisposable
{
    public TweenFadeTests() { EngineLoop.Reset(); }

    public void Dispose() { EngineLoop.Reset(); }

    /// <summary>
    /// The default tolerance is an absolute 0.01. The Vector3 form checks the distance between the
    /// two vectors.
    /// </summary>
    static void Near(float e, float a, float tol = .01f) { Assert.InRange(a, e - tol, e + tol); }
    static void Near(Vector3 e, Vector3 a, float tol = .01f) { Assert.True((e - a).magnitude < tol, "expected " + e + " but was " + a); }
    static void Near(Color e, Color a) { Assert.True(e == a, "expected " + e + " but was " + a); }

    static Transform Go(string name, Vector3 parentAt = default)
    {
        var t = new GameObject(name).transform;
        // A parentAt of default means no parent, so a parent at the origin can't be asked for, and
        // D below passes Vector3.one to get one.
        if (parentAt != default) t.SetParent(new GameObject("Parent").transform, false);
        if (t.parent) t.parent.position = parentAt;
        return t;
    }

    /// <summary>
    /// Passing active as false creates the component on an inactive object, so fields can be set
    /// before OnEnable runs.
    /// </summary>
    static T Ui<T>(Transform parent, bool active = true) where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    static Transform Canvas() { return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform; }

    [Fact]
    public void MoveToEasesToTheWorldTargetAlsoOnABareTransform()
    {
        // The parent at (0, 4, 0) starts the bare transform at world y 4. MoveTo aims at a world
        // point, so y eases from 4 to 0 while x eases from 0 to 10, with only the Transform to
        // host it.
        var bare = Go("Bare", new Vector3(0, 4, 0));
        bare.MoveTo(new Vector3(10, 0, 0), 0.3f);
        EngineLoop.Run(0.05f);
        // A sixth of the time, InOut Quard: (1/3)^2 / 2 = 1/18 of the way.
        Near(new Vector3(10f / 18, 4 - 4f / 18, 0), bare.position);
        EngineLoop.Run(0.3f);
        Near(new Vector3(10, 0, 0), bare.position);
    }

    [Fact]
    public void MovesRunOnTheirOwnBehaviourInTheirSpace()
    {
        var own = Go("Own", new Vector3(100, 0, 0));
        own.gameObject.AddComponent<MoreBehaviour>();
        own.localEulerAngles = new Vector3(0, 90, 0);
        // right is world -z and forward world +x.
        own.MoveRelative(new Vector3(1, 0, 2), 0.1f);
        // With that rotation, (1, 0, 2) is (2, 0, -1) in world axes. Added to the start at the
        // parent's (100, 0, 0), the move ends at (102, 0, -1).
        EngineLoop.Run(0.2f);
        Near(new Vector3(102, 0, -1), own.position);
        // The offset is taken at call time, not after the delay.
        own.Move(new Vector3(0, 3, 0), 0.1f, 0.1f);
        // Moving the transform after the call leaves the target at the local (2, 0, -1) + (0, 3,
        // 0).
        own.localPosition = Vector3.zero;
        EngineLoop.Run(0.3f);
        Near(new Vector3(2, 3, -1), own.localPosition);
        // Deactivating the host stops the move where it is.
        own.MoveToLocal(Vector3.zero, 0.3f);
        EngineLoop.Run(0.15f);
        own.gameObject.SetActive(false);
        own.gameObject.SetActive(true);
        Vector3 stopped = own.localPosition;
        EngineLoop.Run(0.3f);
        // Halfway through a 0.3 s move from y 3 to 0, y is still above 1, and it stays frozen
        // after a further 0.3 s.
        Assert.True(stopped == own.localPosition && stopped.y > 1);
    }

    [Fact]
    public void LMoveToWaitsItsDelayInSecondsThenArrives()
    {
        var box = Go("Box");
        box.LMoveTo(new Vector3(0, 10, 0), 0.5f, 0.2f);
        // 0.15 s is still inside the 0.2 s delay.
        EngineLoop.Run(0.15f);
        Near(Vector3.zero, box.position);
        // A quarter of the time in, InOut Quart eases to 1/32 of the way.
        EngineLoop.Run(0.175f);
        Assert.InRange(box.position.y, 0f, 1f);
        // 0.7 s and a frame: float rounding ends the delay a frame late.
        EngineLoop.Run(0.395f);
        Near(new Vector3(0, 10, 0), box.position);
    }

    [Fact]
    public void QueuedMovesChainTakeOverAndMask()
    {
        var box = Go("Box");
        box.position = new Vector3(0, 0, 5);
        box.LMoveTo(new Vector3(10, 0, 5), 0.3f);
        // The first move takes 0.3 s. The second waits 0.5 s from this call and lasts 0.2 s, so it
        // runs from 0.5 to 0.7 and at 0.6 is halfway, at y = 5.
        box.LMoveTo(new Vector3(10, 10, 5), 0.2f, 0.5f);
        EngineLoop.Run(0.45f);
        Near(new Vector3(10, 0, 5), box.position);
        EngineLoop.Run(0.15f);
        // Halfway through the second move, which starts where the first ended.
        Near(new Vector3(10, 5, 5), box.position);
        EngineLoop.Run(0.2f);
        // A move without delay takes over from where the running one stands.
        box.LMoveTo(new Vector3(10, 30, 5), 0.4f);
        EngineLoop.Run(0.1f);
        box.LMoveTo(new Vector3(0, 0, 5), 0.3f);
        EngineLoop.Run(0.05f);
        // The box passes y 10 during the first 0.1 s of the 0.4 s climb. After 0.05 s of the new
        // move toward y 0, it must still lie between 10.5 and 16.
        Assert.InRange(box.position.y, 10.5f, 16f);
        var child = Go("Child", new Vector3(100, 0, 0));
        child.localPosition = Vector3.one;
        // Only x is masked in, so x eases from 1 to 5 while y and z keep 1. The parent at (100, 0,
        // 0) plays no part in local space.
        child.LMoveToLocal(new Vector3(5, 5, 5), new Vector3Bool { x = true }, 0.2f);
        EngineLoop.Run(0.4f);
        Near(new Vector3(0, 0, 5), box.position);
        Near(new Vector3(5, 1, 1), child.localPosition);
    }

    [Fact]
    public void ReScaleReRotAndBumpsEndWhereTheySay()
    {
        Transform a = Go("A"), b = Go("B"), c = Go("C"), d = Go("D", Vector3.one);
        // Halfway through 0.2 s, a scale going from 1 to 2 reads 1.5, and a turn to 350 reads 355
        // because it goes -10 degrees.
        a.ReScale(2 * Vector3.one, 0.2f);
        a.ReRot(new Vector3(0, 350, 0), 0.2f);
        // BumpSqueezed peaks at (0.75, 1.5, 0.75) halfway and returns to 1. Bump on a scale of 2
        // by (0, -1, 0) peaks at (2, 1, 2) and returns to 2.
        b.BumpSqueezed(.5f, .5f, .2f);
        c.localScale = 2 * Vector3.one;
        c.Bump(new Vector3(0, -1, 0), .2f);
        // The parent is turned 90 degrees, yet the local angles end at (0, 0, 30).
        d.parent.eulerAngles = new Vector3(0, 90, 0);
        d.ReRotLocal(new Vector3(0, 0, 30), .2f);
        EngineLoop.Run(0.1f);
        Near(new Vector3(1.5f, 355, 1.5f), new Vector3(a.localScale.x, a.eulerAngles.y, a.localScale.z), .1f); // 355: the short way
        Near(new Vector3(.75f, 1.5f, .75f), b.localScale);
        Near(new Vector3(2, 1, 2), c.localScale);
        EngineLoop.Run(0.2f);
        Near(new Vector3(2, 350, 2), new Vector3(a.localScale.x, a.eulerAngles.y, a.localScale.z), .1f);
        Near(Vector3.one, b.localScale);
        Near(2 * Vector3.one, c.localScale);
        Near(new Vector3(0, 0, 30), d.localEulerAngles, .1f);
    }

    [Fact]
    public void TransformExtensionsCopySetLookConvertReset()
    {
        var t = Go("T", new Vector3(10, 0, 0));
        // The parent is scaled by 2 around (10, 0, 0), which sets the numbers for the point
        // conversions below.
        t.parent.localScale = 2 * Vector3.one;
        Transform target = Go("Target"), mover = Go("Mover");
        target.position = new Vector3(1, 2, 3);
        target.eulerAngles = new Vector3(0, 90, 0);
        target.localScale = 3 * Vector3.one;
        // Without a time CopyTransform copies at once, and with one it tweens. Both copies end at
        // the target's world x of 1, y rotation of 90 and local scale of 3, even under the scaled
        // parent.
        t.CopyTransform(target);
        mover.CopyTransform(target, 0.2f);
        EngineLoop.Run(0.3f);
        foreach (Transform copy in new[] { t, mover })
            Near(new Vector3(3, 90, 1), new Vector3(copy.localScale.x, copy.eulerAngles.y, copy.position.x), .1f);
        Near(target.position, mover.position);
        // The results match the parent's space: (12 - 10) / 2 = 1, and back, 10 + 2 * 1 = 12. The
        // vector form leaves out the offset, so 2 / 2 = 1.
        Near(new Vector3(1, 0, 0), t.ToLocalPoint(new Vector3(12, 0, 0)));
        Near(new Vector3(12, 0, 0), t.ToWorldPoint(new Vector3(1, 0, 0)));
        Near(new Vector3(1, 0, 0), t.ToLocalVector(new Vector3(2, 0, 0)));
        // With the last argument true, y 7 is applied locally and the parent's scale makes it
        // world 14, while x and z stay 1 and 3.
        t.SetPosition(new Vector3(7, 7, 7), new Vector3Bool { y = true }, true);
        Near(new Vector3(1, 14, 3), t.position);
        t.SetScale(5, new Vector3Bool { x = true });
        Near(new Vector3(5, 3, 3), t.localScale);
        // From (1, 14, 3), the target lies straight along -z once height is dropped, so the yaw is
        // 180.
        t.LookHorizontal(new Vector3(1, 50, 0));
        Near(180, t.eulerAngles.y, .1f);
        t.ResetTransformation();
        Near(new Vector3(0, 1, 0), new Vector3(t.position.magnitude, t.localScale.x, t.localEulerAngles.magnitude));
    }

    [Fact]
    public void FadeToAndFillToReachTheirTargetsEased()
    {
        var canvas = Canvas();
        Image img = Ui<Image>(canvas);
        Text txt = Ui<Text>(canvas);
        txt.color = Color.red;
        img.FadeTo(Color.black, 0.3f);
        txt.FadeTo(0.2f, 0.3f);
        img.fillAmount = 0;
        img.FillTo(0.8f, 0.3f);
        EngineLoop.Run(7 / 60f);
        // The 7th LateUpdate writes t = 6/18; InOut Quart gives (2/3)^4 / 2.
        float e = 8f / 81;
        // Red goes from 1 to 0, text alpha from 1 to 0.2 and fill from 0 to 0.8, each by the eased
        // fraction e.
        Near(new Vector3(1 - e, 1 - .8f * e, .8f * e), new Vector3(img.color.r, txt.color.a, img.fillAmount));
        EngineLoop.Run(0.3f);
        Near(Color.black, img.color);
        Near(new Color(1, 0, 0, .2f), txt.color);
        Near(.8f, img.fillAmount);
    }

    [Fact]
    public void FadesSetAtOnceWaitTheirDelayAndContinue()
    {
        Image img = Ui<Image>(Canvas());
        // A time of 0 sets the value at once, without a frame.
        img.FadeTo(0f, 0f);
        Assert.Equal(0f, img.color.a);
        img.FadeTo(1f, 0.2f, 0.5f);
        // 0.45 s is inside the 0.5 s delay. By 0.8 s, the 0.2 s fade that follows has ended.
        EngineLoop.Run(0.45f);
        Assert.Equal(0f, img.color.a);
        EngineLoop.Run(0.35f);
        Near(1, img.color.a);
        img.FadeTo(0f, 0.4f);
        EngineLoop.Run(0.2f);
        float mid = img.color.a;
        // A fade started over a running one begins at the current alpha, so after one frame the
        // value has not jumped.
        img.FadeTo(1f, 0.4f);
        EngineLoop.Step();
        Assert.Equal(mid, img.color.a);
        // A time of 0 also ends the running fade.
        img.FadeTo(1f, 0f);
        EngineLoop.Step();
        Assert.Equal(1f, img.color.a);
    }

    [Fact]
    public void RecursiveMaterialAndCustomFillFades()
    {
        // Registers the name so Shader.Find returns it for the materials below.
        Shader.Register("Standard");
        Shader sh = Shader.Find("Standard");
        Image root = Ui<Image>(Canvas());
        var sprite = Ui<SpriteRenderer>(root.transform);
        var label = Ui<TextMesh>(root.transform);
        var labelRenderer = label.gameObject.AddComponent<MeshRenderer>();
        var mesh = Ui<MeshRenderer>(sprite.transform);
        labelRenderer.sharedMaterial = new Material(sh);
        mesh.sharedMaterial = new Material(sh) { color = Color.green };
        // The fade walks the hierarchy from root. The image, sprite, text mesh and mesh material
        // all reach alpha 0.25, and the mesh keeps its green. The text mesh's own renderer
        // material stays at alpha 1.
        FadeLink.FadeToRecursive(root.transform, .25f, .2f);
        EngineLoop.Run(0.3f);
        Near(new Vector3(.25f, .25f, .25f), new Vector3(root.color.a, sprite.color.a, label.color.a));
        Near(new Color(0, 1, 0, .25f), mesh.sharedMaterial.color);
        Near(1, labelRenderer.sharedMaterial.color.a);
        // The GameObject overload with a time and delay of 0 sets every alpha back to 1 with no
        // frame.
        FadeLink.FadeToRecursive(root.gameObject, 1, 0, 0);
        foreach (Color c in new[] { root.color, sprite.color, label.color, mesh.sharedMaterial.color })
            Assert.Equal(1f, c.a);
        var shared = new Material(sh);
        CustomFillImage fill = Ui<CustomFillImage>(root.transform);
        fill.min = 0;
        fill.max = 1;
        fill.remapedFillAmount = 0;
        FadeManager.Instance.Fade(shared, Color.blue, .2f);
        // The fill waits 0.1 s and then runs for 0.2 s, so it is done before 0.35 s.
        FadeManager.Instance.Fill(fill, .5f, .2f, .1f);
        EngineLoop.Run(0.35f);
        Near(Color.blue, shared.color);
        Near(.5f, fill.remapedFillAmount);
    }

    [Fact]
    public void FadeOnEnableFadesInAfterItsDelayAndOutOnDisable()
    {
        var fade = Ui<FadeOnEnable>(Canvas(), false);
        Image img = fade.img = fade.GetComponent<Image>();
        // startFaded makes the image transparent on enable. After its delay, it fades to alpha 0.8
        // between 0.9 s and 1.4 s.
        fade.startFaded = true;
        fade.alpha = .8f;
        fade.gameObject.SetActive(true);
        EngineLoop.Run(0.9f);
        Assert.Equal(0f, img.color.a);
        EngineLoop.Run(0.5f);
        Near(.8f, img.color.a);
        // Disabling starts a fade that keeps running while the object is inactive. It holds 0.8
        // for the first 0.9 s and reaches 0.2 by 1.4 s.
        fade.gameObject.SetActive(false);
        EngineLoop.Run(0.9f);
        Near(.8f, img.color.a);
        EngineLoop.Run(0.5f);
        Near(.2f, img.color.a);
    }

    [Fact]
    public void FadeColorOnEnableFadesFromTheStartColour()
    {
        var fade = Ui<FadeColorOnEnable>(Canvas());
        fade.color = Color.red;
        fade.delay = .2f;
        EngineLoop.Step();
        Image img = fade.GetComponent<Image>();
        // The first step records the image's white, so the green set here is ignored. The
        // re-enable fades from white, which still shows 0.15 s in, inside the 0.2 s delay.
        img.color = Color.green;
        fade.gameObject.SetActive(false);
        fade.gameObject.SetActive(true);
        EngineLoop.Run(0.15f);
        Near(Color.white, img.color);
        EngineLoop.Run(0.4f);
        Near(Color.red, img.color);
    }

    [Fact]
    public void FillOnEnableRefillsFromEmptyAfterItsPositionDelay()
    {
        var fill = Ui<Image>(Canvas(), false);
        fill.transform.position = new Vector3(480, 290, 0);
        fill.fillAmount = .6f;
        fill.gameObject.AddComponent<FillOnEnable>();
        // Runs twice to show that each enable empties the fill and refills it to 0.6 again.
        for (int i = 0; i < 2; i++)
        {
            fill.gameObject.SetActive(true);
            Assert.Equal(0f, fill.fillAmount);
            // Delay 480/1920 + 1 - (290+250)/1080 = .75 s, then a 1 s fill.
            EngineLoop.Run(0.7f);
            Assert.Equal(0f, fill.fillAmount);
            // At 0.7 s the 0.75 s delay has not ended. By 1.85 s the 1 s fill is over.
            EngineLoop.Run(1.15f);
            Near(.6f, fill.fillAmount);
            fill.gameObject.SetActive(false);
        }
    }

    [Fact]
    public void LoadingAnimFillsEmptiesFlipsAndStopsWhenToldTo()
    {
        var anim = Ui<LoadingAnim>(Canvas());
        anim.reverse = true;
        Image img = anim.GetComponent<Image>();
        // Each phase waits spacing (.1 s) before it fills for time (.75 s).
        EngineLoop.Run(0.5f);
        // Mid first fill, the image fills clockwise from origin 2. The next phase flips to
        // anticlockwise from origin 0, and the phase after flips back.
        Assert.True(img.fillClockwise);
        Assert.Equal(2, img.fillOrigin);
        Assert.InRange(img.fillAmount, .3f, .7f);
        EngineLoop.Run(0.85f);
        Assert.False(img.fillClockwise);
        Assert.Equal(0, img.fillOrigin);
        Assert.InRange(img.fillAmount, .3f, .7f);
        EngineLoop.Run(0.9f);
        Assert.True(img.fillClockwise);
        // Once turned off, the animation settles empty and anticlockwise and stays that way for
        // each later second.
        anim.animate = false;
        for (int i = 0; i < 2; i++)
        {
            EngineLoop.Run(1f);
            Assert.False(img.fillClockwise);
            Assert.Equal(0f, img.fillAmount);
        }
    }

    [Fact]
    public void CustomFillsRemapResizePlaceAndPick()
    {
        var canvas = Canvas();
        CustomFillImage plain = Ui<CustomFillImage>(canvas);
        plain.remapedFillAmount = .2f;
        Near(new Vector3(.48f, .2f), new Vector3(plain.GetComponent<Image>().fillAmount, plain.remapedFillAmount), .001f);
        plain.remapedFillAmount = .9f;
        Near(new Vector3(1, .9f / 1.9f), new Vector3(plain.GetComponent<Image>().fillAmount, plain.remapedFillAmount), .001f);
        var bar = Ui<Image>(canvas).rectTransform;
        bar.sizeDelta = new Vector2(600, 40);
        var delta = Ui<CustomFill_RectDeltaFill>(bar);
        // A quarter of the 600-wide bar gives a width of 150. On the vertical axis, half of 40
        // gives a height of 20.
        delta.remapedFillAmount = .25f;
        Assert.Equal(150f, ((RectTransform)delta.transform).rect.width);
        delta.axis = RectTransform.Axis.Vertical;
        delta.remapedFillAmount = .5f;
        Assert.Equal(20f, ((RectTransform)delta.transform).rect.height);
        var round = Ui<CustomFill_RoundedRemap>(canvas);
        var set = Ui<CustomFill_SpriteSet>(canvas);
        var count = Ui<FillByCount>(canvas);
        // Every range is set to 0..1 for the custom fills below.
        foreach (CustomFillImage f in new CustomFillImage[] { round, set, count }) f.max = f.min = 0;
        round.max = set.max = count.max = 1;
        round.radius = 100;
        round.PosAtEnd = Go("End");
        // With radius 100 and fill origin 1, a quarter fill puts the end marker at (-100, 0, 0).
        // Anticlockwise, a half fill puts it at (0, -100, 0).
        round.GetComponent<Image>().fillOrigin = 1;
        round.remapedFillAmount = .25f;
        Near(new Vector3(-100, 0, 0), round.PosAtEnd.localPosition);
        round.GetComponent<Image>().fillClockwise = false;
        round.remapedFillAmount = .5f;
        Near(new Vector3(0, -100, 0), round.PosAtEnd.localPosition);
        set.spriteFill = new List<Sprite>();
        for (int i = 0; i < 5; i++) set.spriteFill.Add(Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero));
        // Half of five sprites picks index 2, which matches 0.5 * (5 - 1).
        set.remapedFillAmount = .5f;
        Assert.Same(set.spriteFill[2], set.GetComponent<Image>().sprite);
        // Old range 0..8: 6 fills .75, sprite 3.
        set.oldmax = 8;
        set.remapedFillAmount = 6;
        Assert.Same(set.spriteFill[3], set.GetComponent<Image>().sprite);
        // FillByCount snaps 0.57 to a fill of 0.5.
        count.remapedFillAmount = .57f;
        Near(.5f, count.GetComponent<Image>().fillAmount, .0001f);
    }

    [Fact]
    public void KnotDragsOntoItsCircleAndReportsItsAngle()
    {
        var canvas = Canvas();
        var dial = Ui<Image>(canvas).rectTransform;
        dial.sizeDelta = new Vector2(400, 400);
        var knot = Ui<Knot>(dial);
        knot.slider = Ui<Image>(canvas);
        float reported = -1;
        knot.onValueChanged = v => reported = v;
        // The dial sits at the screen centre (960, 540); radius 400 / 2 - 10 = 190.
        knot.OnDrag(new PointerEventData(null) { position = new Vector2(960, 640) });
        Near(new Vector3(0, 190, 0), knot.transform.localPosition);
        Near(new Vector3(.25f, .25f, .25f), new Vector3(knot.value, knot.slider.fillAmount, reported), .001f);
        // Setting the value to 0.75 moves the knot to the bottom of the circle.
        knot.value = .75f;
        Near(new Vector3(0, -190, 0), knot.transform.localPosition);
        dial.sizeDelta = new Vector2(200, 200);
        // Resize recomputes the radius from the new size, 200 / 2 - 10 = 90, and keeps the value.
        knot.SendMessage("Resize");
        Near(new Vector3(0, -90, 0), knot.transform.localPosition);
        Near(.75f, knot.value, .001f);
    }
}
