/*
 * Tests for the layout components and DropDownExtension, run on a simulated engine loop instead of
 * a running player. Each test builds a small RectTransform tree under a new Canvas and adds the
 * component under test. It then advances frames with EngineLoop.Step or changes the screen with
 * Screen.SetResolution, and asserts sizes and positions. Add sets public fields while the object
 * is inactive, and Set writes non-public ones by reflection, so components see their settings when
 * they first enable. The constructor and Dispose both reset EngineLoop, so each test starts from a
 * reset loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SylaLio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace SylaLio.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so the reset runs
    /// before and after every test.
    /// </summary>
    public class LayoutDropdownTests : IDisposable
    {
        public LayoutDropdownTests() { EngineLoop.Reset(); }

        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>
        /// Parenting comes first, with worldPositionStays false, so the size and anchored y set
        /// next are local to the parent.
        /// </summary>
        static RectTransform UI(string name, Transform parent, float w, float h, float y = 0)
        {
            var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            rt.SetParent(parent, false);
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(0, y);
            return rt;
        }

        // Fields are filled before Awake/OnEnable, as the inspector's values are.
        static T Add<T>(Component at, Action<T> setup = null) where T : Component
        {
            // Whatever state the object had before, it ends active.
            at.gameObject.SetActive(false);
            T c = at.gameObject.AddComponent<T>();
            setup?.Invoke(c);
            at.gameObject.SetActive(true);
            return c;
        }

        /// <summary>
        /// Writes a non-public instance field by name; a name that matches no field makes GetField
        /// return null, and the SetValue call then throws.
        /// </summary>
        static void Set(object o, string field, object value) { o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value); }

        static Transform Canvas() { return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform; }

        static float Y(Component c) { return c.transform.localPosition.y; }

        [Fact]
        public void HorizontalRowIsLaidOutBySiblingOrderAndRelaidOnChildChanges()
        {
            var row = UI("Row", Canvas(), 10, 50);
            RectTransform a = UI("A", row, 100, 50), b = UI("B", row, 200, 50);
            // B's HorizontalElement is added before A's, yet A is placed first, because the order
            // comes from the siblings and not from the order the components were added.
            b.gameObject.AddComponent<HorizontalElement>();
            a.gameObject.AddComponent<HorizontalElement>();

            // The added layout's row is 400 wide, -200..200: A spans -175..-75, B -50..150.
            Assert.Equal(new[] { 400f, -125f, 50f }, new[] { row.rect.width, a.localPosition.x, b.localPosition.x });

            a.gameObject.SetActive(false);
            // With A hidden, the row keeps 25 on the left and 50 on the right: 25 + 200 + 50 =
            // 275, so B spans -112.5..87.5 with its centre at -12.5.
            Assert.Equal(new[] { 275f, -12.5f }, new[] { row.rect.width, b.localPosition.x });
            a.gameObject.SetActive(true);
            Assert.Equal(400, row.rect.width);
            // Destroy takes effect at the end of the frame, so the relayout is only checked after
            // a step.
            UnityEngine.Object.Destroy(b.gameObject);
            EngineLoop.Step();
            // A alone gives 25 + 100 + 50 = 175, so A spans -62.5..37.5 with its centre at -12.5.
            Assert.Equal(new[] { 175f, -12.5f }, new[] { row.rect.width, a.localPosition.x });
        }

        [Fact]
        public void VerticalSpacingStacksVisibleChildrenAroundTheCentre()
        {
            var stack = UI("Stack", Canvas(), 300, 500);
            RectTransform first = UI("First", stack, 100, 100);
            // Hidden is inactive, so it takes no place in the stack, and its y of 7 is not
            // checked.
            UI("Hidden", stack, 100, 100, 7).gameObject.SetActive(false);
            var ignored = UI("Ignored", stack, 100, 100, 999);
            ignored.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;
            RectTransform second = UI("Second", stack, 100, 100), third = UI("Third", stack, 100, 100);
            second.pivot = new Vector2(0.5f, 1);
            // runInUpdate lets the Step below do the alignment without an Align call.
            var v = Add<VerticalSpacing>(stack, s => { s.spacing = 20; s.centerY = true; s.runInUpdate = true; });
            // 180 is half of 3 × (100 + 20), so each visible child counts its height plus the
            // spacing. Ignored keeps its 999 because of ignoreLayout.
            EngineLoop.Step();
            // Tops at 180, 60 and -60; the top-pivoted child sits at its top.
            Assert.Equal(new[] { 130f, 60f, -110f, 999f }, new[] { Y(first), Y(second), Y(third), Y(ignored) });

            // With centring and per-frame alignment off, only the explicit Align below moves the
            // children.
            v.centerY = v.runInUpdate = false;
            v.Align();
            // Uncentred, the stack starts at y 0 and goes down, with tops at 0, -120 and -240.
            // Centres are -50 and -290, and the top-pivoted Second sits at -120.
            Assert.Equal(new[] { -50f, -120f, -290f }, new[] { Y(first), Y(second), Y(third) });
        }

        [Fact]
        public void VerticalConstrainByChildrenSpansItsActiveChildrenUpToMaxHeight()
        {
            // The group starts 10 high, and the component replaces that height with the span of
            // its children.
            var group = UI("Group", Canvas(), 300, 10);
            UI("Low", group, 100, 100);
            UI("High", group, 100, 100, 300).pivot = new Vector2(0.5f, 1);
            UI("Off", group, 100, 100, 1000).gameObject.SetActive(false);
            var fit = group.gameObject.AddComponent<VerticalConstrainByChildren>();
            EngineLoop.Step();
            // Low spans -50..50 about its centre pivot, and High, with its top pivot, spans
            // 200..300. Off is inactive and skipped, so -50..300 gives 350.
            Assert.Equal(350, group.rect.height);

            // maxHeight caps the rect at 200, while size keeps the children's full 350.
            fit.maxHeight = 200;
            EngineLoop.Step();
            Assert.Equal(200, group.rect.height);
            Assert.Equal(350, fit.size);
        }

        [Fact]
        public void ExpandByScreenSizeGrowsWithTheScreenBeyondTheReferenceHeight()
        {
            // A screen 2400 high against a reference of 2000 leaves 400 canvas units of growth for
            // the scaled canvas.
            Screen.SetResolution(1080, 2400, false, 60);
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(CanvasScaler));
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 2000);
            RectTransform scaled = UI("Scaled", canvas.transform, 100, 100), plain = UI("Plain", Canvas(), 100, 100);
            RectTransform fixedSize = UI("Fixed", canvas.transform, 100, 100), capped = UI("Capped", canvas.transform, 100, 100);
            Add<ExpandByScreenSize>(scaled, e => e.maxSize = 800);
            Add<ExpandByScreenSize>(plain, e => e.maxSize = 800);
            // With only a target size, the height is that target, 500, whatever the screen.
            Add<ExpandByScreenSize>(fixedSize, e => e.targetSize = 500);
            Add<ExpandByScreenSize>(capped, e => { e.maxSize = 800; e.targetSize = 900; });
            // At the centre (y 1200 of 2400): 800 + 400 * 0.5, and with no scaler 800 + 480 * 0.5.
            // A target of 900 stays under that 1000.
            Assert.Equal(new[] { 1000f, 1040f, 500f, 900f }, new[] { scaled.rect.height, plain.rect.height, fixedSize.rect.height, capped.rect.height });

            EngineLoop.Step();
            // After one more step the height follows the new screen: 800 + (2880 − 2000) × 0.5 =
            // 1240, with the object still at the centre.
            Screen.SetResolution(1080, 2880, false, 60);
            EngineLoop.Step();
            Assert.Equal(1240, scaled.rect.height);
        }

        [Fact]
        public void DropDownSizeFitSizesTheDropdownTemplateByItsOptions()
        {
            var dd = UI("Dropdown", Canvas(), 300, 60);
            var template = UI("Template", dd, 300, 10);
            var text = UI("Text", UI("Item", template, 300, 40), 300, 40).gameObject.AddComponent<Text>();
            var dropdown = dd.gameObject.AddComponent<Dropdown>();
            dropdown.template = template;
            dropdown.itemText = text;
            dropdown.options = new List<Dropdown.OptionData> { new("a"), new("b"), new("c") };
            // Three options of the 40-high item plus additiveValue 10 give 130, already set when
            // the component enables.
            var fit = Add<DropDownSizeFit>(dd, f => f.additiveValue = 10);
            Assert.Equal(130, template.rect.height);

            fit.maxSize = 100;
            // No frame is stepped here: toggling enabled makes the component size again, now
            // capped at maxSize 100.
            fit.enabled = false; fit.enabled = true;
            Assert.Equal(100, template.rect.height);
        }

        [Fact]
        public void MinRatioClampsTheScreenRatioAndFollowsScreenChanges()
        {
            Screen.SetResolution(2400, 1000, false, 60);
            // The fitter is read from the same object, and its ratio is already set when the
            // object is built: 2400 / 1000 = 2.4 is lowered to 2.1666667.
            var fitter = new GameObject("Fit", typeof(RectTransform), typeof(MinRatio)).GetComponent<AspectRatioFitter>();
            Assert.Equal(2.1666667f, fitter.aspectRatio, 4);
            EngineLoop.Step();
            Screen.SetResolution(1500, 1000, false, 60);
            EngineLoop.Step();
            // 1500 / 1000 = 1.5 is raised to 1.7777778.
            Assert.Equal(1.7777778f, fitter.aspectRatio, 4);
            Screen.SetResolution(1920, 1000, false, 60);
            EngineLoop.Step();
            // 1.92 lies inside the range and passes unchanged.
            Assert.Equal(1.92f, fitter.aspectRatio, 4);
        }

        [Fact]
        public void RTMatchScreenSizeRebuildsTheTextureWhenTheScreenChanges()
        {
            var old = new RenderTexture(8, 8, 0);
            // The camera is read from the same object as RTMatchScreenSize; its 8 × 8 texture is
            // what the first step replaces.
            var match = new GameObject("Cam").AddComponent<RTMatchScreenSize>();
            var camera = match.GetComponent<Camera>();
            camera.targetTexture = old;
            match.quality = 0.5f;
            match.material = new Material((Shader)null);
            EngineLoop.Step();
            RenderTexture first = camera.targetTexture;
            // quality scales the screen size, so at the loop's 1920 × 1080 half quality gives 960
            // × 540, and the old texture is released.
            Assert.True(first.width == 960 && first.height == 540 && old.released);
            Assert.Same(first, match.material.GetTexture("_Reflections"));

            // A step with no screen change keeps the same texture.
            EngineLoop.Step();
            Assert.Same(first, camera.targetTexture);
            Screen.SetResolution(1280, 720, false, 60);
            EngineLoop.Step();
            // 1280 × 720 at half quality is 640 × 360; the replaced texture is released, and the
            // material points at the new one.
            Assert.True(camera.targetTexture.width == 640 && camera.targetTexture.height == 360 && first.released);
            Assert.Same(camera.targetTexture, match.material.GetTexture("_Reflections"));
        }

        [Fact]
        public void RecallCanvasNudgesThePixelsPerUnitDownThenBack()
        {
            // One step lowers referencePixelsPerUnit from 100 by 0.001, and the next step restores
            // it.
            var scaler = new GameObject("Canvas", typeof(RectTransform), typeof(RecallCanvas)).GetComponent<CanvasScaler>();
            EngineLoop.Step();
            Assert.Equal(99.999f, scaler.referencePixelsPerUnit, 4);
            EngineLoop.Step();
            Assert.Equal(100f, scaler.referencePixelsPerUnit, 4);
        }

        // Dropdown at the screen centre (y 510..570), its hidden list below (y 190..490), option rows of rowHeight.
        static DropDownExtension Extended(List<string> events, float rowHeight, params string[] initial)
        {
            var dd = UI("Dropdown", Canvas(), 300, 60);
            var label = UI("Label", dd, 300, 60).gameObject.AddComponent<Text>();
            var template = UI("Template", dd, 300, 300, -200);
            var item = UI("Item", template, 300, rowHeight).gameObject.AddComponent<Toggle>();
            var itemLabel = UI("ItemLabel", item.transform, 300, rowHeight).gameObject.AddComponent<Text>();
            // The template starts inactive, which is the closed state of the list.
            template.gameObject.SetActive(false);
            return Add<DropDownExtension>(dd, x =>
            {
                // dropdownLabel, template and label are non-public fields, written by name before
                // the component enables.
                Set(x, "dropdownLabel", label);
                Set(x, "template", template.gameObject);
                Set(x, "label", itemLabel);
                x.item = item;
                x.initialOptions = new List<string>(initial);
                // Each change is recorded as the option's label text followed by the index passed,
                // so B1 means option B at index 1.
                x.onValueChanged.AddListener((di, i) => events.Add(di.label.text + i));
            });
        }

        /// <summary>
        /// One shared pointer event with no event system, used where only the call matters and not
        /// the pointer position.
        /// </summary>
        static readonly PointerEventData Ptr = new PointerEventData(null);

        /// <summary>
        /// Child 0 is the Label made first in Extended and child 1 is the Template, so Label and
        /// List depend on that creation order.
        /// </summary>
        static string Label(DropDownExtension x) { return x.transform.GetChild(0).GetComponent<Text>().text; }

        static GameObject List(DropDownExtension x) { return x.transform.GetChild(1).gameObject; }

        [Fact]
        public void ExtendedDropdownBuildsItsOptionsAndAClickSelectsOne()
        {
            var events = new List<string>();
            var x = Extended(events, 40, "A", "B", "C");

            // options keeps insertion order, so both the keys and the clones' labels follow the
            // initial list.
            Assert.Equal(new[] { "A", "B", "C" }, x.options.Keys);
            Assert.Equal(new[] { "A", "B", "C" }, x.options.Values.Select(o => o.GetComponent<DropdownItem>().label.text));
            // Rows sit one rowHeight, 40, apart, starting with the top row at 0.
            Assert.Equal(new[] { 0f, -40f, -80f }, x.options.Values.Select(o => o.transform.localPosition.y));
            Assert.Equal("AA", x.value.name + Label(x));

            x.OnPointerDown(Ptr);
            Assert.True(x.isActive);
            x.options["B"].GetComponent<Toggle>().OnPointerClick(Ptr);
            Assert.Equal("BB", x.value.name + Label(x));
            Assert.False(x.isActive);
            // The old choice's toggle is switched off, so only one option is on.
            Assert.False(x.options["A"].GetComponent<Toggle>().isOn);
            // Clicking the selected option only closes the list.
            x.OnPointerDown(Ptr);
            x.options["B"].GetComponent<Toggle>().OnPointerClick(Ptr);
            Assert.False(x.isActive);

            x.SelectOption(1);
            Assert.Equal(new[] { "A0", "B1" }, events);
        }

        [Fact]
        public void ExtendedDropdownShowsHidesAndSelectsAmongVisibleOptions()
        {
            var events = new List<string>();
            var x = Extended(events, 40, "A", "B", "C");
            // D is added, but the second A is already a key and is not duplicated.
            x.AddOptions(new List<string> { "D", "A" });
            // Pairs also set the active state: E arrives inactive and the existing B is turned
            // inactive, which leaves A, C and D visible.
            x.AddOptions(new List<KeyValuePair<string, bool>> { new("E", false), new("B", false) });
            Assert.Equal(new[] { "A", "B", "C", "D", "E" }, x.options.Keys);
            Assert.Equal(new[] { 0f, -40f, -80f }, new[] { "A", "C", "D" }.Select(k => Y(x.options[k].transform)));
            Assert.Equal(3, x.activeCount);

            // SelectOption counts only visible options, so index 2 is D, while the event reports
            // D's index among all five, 3.
            x.SelectOption(2);
            Assert.Equal("D", Label(x));
            // Disabling the selected option moves the selection back to A, which fires A0 again.
            x.DisableOptions(new List<string> { "D" });
            Assert.Equal("AA", x.value.name + Label(x));
            Assert.Equal(new[] { "A0", "D3", "A0" }, events);

            x.SetActiveOptionList(new List<string> { "E" });
            Assert.Equal(new[] { true, true, true, false, true }, x.options.Values.Select(o => o.activeSelf));
            // Z names no option and is passed over; D comes back, so all five count.
            x.ActivateOptions(new List<string> { "D", "Z" });
            Assert.Equal(5, x.activeCount);

            x.Reorder(new List<string> { "C", "B", "A" });
            Assert.Equal(new[] { "C", "B", "A" }, x.options.Keys.Take(3).OrderBy(k => x.options[k].transform.GetSiblingIndex()));
            // Ghost is no option and is skipped; the listed A and B come first, and C follows
            // them.
            x.Reorder(new List<string> { "Ghost", "A", "B" });
            Assert.Equal(new[] { "A", "B", "C" }, x.options.Keys.Take(3).OrderBy(k => x.options[k].transform.GetSiblingIndex()));
            GameObject oldA = x.options["A"];
            // ResetOptions removes the clones and rebuilds the initial three. The old A is
            // destroyed once the frame ends, so its reference then compares false.
            x.ResetOptions();
            EngineLoop.Step();
            Assert.False(oldA);
            Assert.Equal(new[] { "A", "B", "C" }, x.options.Keys);
            x.ClearOptions();
            x.AddOptions(new List<string> { "D", "E" });
            x.Reorder(new List<string> { "E", "A", "D" }); // A, an initial name, is no option now
            // E still comes before D, although A in the list no longer exists.
            Assert.True(x.options["E"].transform.GetSiblingIndex() < x.options["D"].transform.GetSiblingIndex());
        }

        // The host's press: the event system's handlers run in the frame the button goes down.
        static void Press(float px, float py, Action handlers = null)
        {
            // The position and button state are set first, then the handlers run, then one frame
            // sees the button down and a second frame sees it up.
            Input.SetMousePosition(new Vector3(px, py));
            Input.SetMouseButton(0, true);
            handlers?.Invoke();
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step();
        }

        [Fact]
        public void ExtendedDropdownListClosesOnAPressOutsideIt()
        {
            var x = Extended(new List<string>(), 40, "A", "B");
            // The opening press lands on the dropdown itself, so it does not count as a press
            // outside.
            Press(960, 540, () => x.OnPointerDown(Ptr));
            Assert.True(x.isActive);
            // y 300 lies inside the list's 190..490, so the list stays open.
            Press(960, 300);
            Assert.True(x.isActive);
            // (100, 100) is outside both the dropdown and its list.
            Press(100, 100);
            Assert.False(x.isActive);
        }

        [Fact]
        public void DropDownSizeFitFollowsTheExtendedDropdownsVisibleCount()
        {
            Screen.SetResolution(1080, 2400, false, 60);
            var x = Extended(new List<string>(), 60, "a", "b", "c", "d", "e");
            // The fitter sits on the list object, and dropdown2 makes it count the extension's
            // visible options.
            var fit = List(x).AddComponent<DropDownSizeFit>();
            fit.dropdown2 = x;
            fit.additiveValue = 20;
            x.OnPointerDown(Ptr);
            EngineLoop.Step();
            // Five rows of 60 plus additiveValue 20 give 320.
            Assert.Equal(320, fit.transform.ToRect().rect.height);

            // The list's centre is at y 1000 of 2400: the cap 50 grows by 480 * 1000 / 2400 = 200.
            fit.maxSize = 50;
            x.DisableOptions(new List<string> { "e" });
            // Four rows give 260, above the grown cap of 250, so the height is 250; disabling
            // resizes at once, without a step.
            Assert.Equal(250, fit.transform.ToRect().rect.height);
            x.DisableOptions(new List<string> { "d" });
            // Three rows give 200, which is under the cap.
            Assert.Equal(200, fit.transform.ToRect().rect.height);
        }
    }
}
