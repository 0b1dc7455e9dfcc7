/*
 * Tests that theme assets restyle UI objects, that the chosen theme index is kept in PlayerPrefs,
 * that toggle groups keep their caps and minimums, and that values round-trip through JSON files
 * and PlayerPrefs. Each test builds its objects with the small factories at the top. Assets come
 * from ScriptableObject.CreateInstance, UI objects get a RectTransform, and some objects are
 * created inactive so their fields are set before Awake. EngineLoop.Reset runs in both the
 * constructor and Dispose. EngineLoop.Step advances a frame, so Start and Update run before the
 * assertions. Stored PlayerPrefs values are written before the components that read them first
 * step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SylaLio.PagingPipeline;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace SylaLio.Tests
{
    /// <summary>
    /// SaveAPI serializes these fields in declaration order, which is the key order the saved-JSON
    /// test asserts.
    /// </summary>
    [Serializable]
    public class Progress
    {
        public string player;
        public int level;
        /// <summary>
        /// The list starts out empty, so the collection initializer in the save test, scores = {
        /// 1.5f, 2f }, has a list to add to.
        /// </summary>
        public List<float> scores = new List<float>();
    }

    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so the two Reset calls
    /// wrap every test in a fresh EngineLoop.
    /// </summary>
    public class ThemeSaveTests : IDisposable
    {
        public ThemeSaveTests() { EngineLoop.Reset(); }

        public void Dispose() { EngineLoop.Reset(); }

        static T Asset<T>() where T : ScriptableObject { return ScriptableObject.CreateInstance<T>(); }

        /// <summary>
        /// setColor decides whether the red, green and blue channels are written, and setAlpha
        /// decides whether alpha is written, as ColorFlagsPickTheChannels checks. Both default to
        /// true.
        /// </summary>
        static ScriptableColor Col(Color c, bool setAlpha = true, bool setColor = true)
        {
            var s = Asset<ScriptableColor>(); s.color = c; s.setAlpha = setAlpha; s.setColor = setColor; return s;
        }

        /// <summary>
        /// The list order is the theme index order, so index 0 is the first argument.
        /// </summary>
        static ScriptableThemeList Themes(params ScriptableTheme[] themes)
        {
            var l = Asset<ScriptableThemeList>(); l.themes.AddRange(themes); return l;
        }

        // Inactive, so the inspector's fields are set before Awake runs on SetActive(true).
        static GameObject Inactive(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            // worldPositionStays false keeps the local values. A null parent leaves the object at
            // the scene root.
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// The object is active at once, so the component's Awake runs inside AddComponent.
        /// </summary>
        static T UI<T>(string name) where T : Component { return new GameObject(name, typeof(RectTransform)).AddComponent<T>(); }

        /// <summary>
        /// Calls the click handler directly, with no event system raycast, so only the component's
        /// own OnPointerClick runs.
        /// </summary>
        static void Click(Component c) { ((IPointerClickHandler)c).OnPointerClick(new PointerEventData(EventSystem.current)); }

        [Fact]
        public void ThemeChangeRestylesListedObjectsAndIsSaved()
        {
            // The stored index of 5 is ignored because usePlayerPrefs is turned off below, and the
            // first step still shows theme 0, red.
            PlayerPrefs.SetInt("ColorTheme", 5);
            var manager = UI<ScriptableUIListedManager>("Themes");
            manager.usePlayerPrefs = false;
            var img = UI<Image>("Title");
            img.gameObject.AddComponent<ScriptableUIListed>().theme = Themes(Col(Color.red), Col(Color.blue));
            EngineLoop.Step();
            Assert.Equal(Color.red, img.color);

            // Moves to index 1 and still writes it to ColorTheme with usePlayerPrefs off, as the
            // check on 1 shows. The step lets the listed object pick up the new theme.
            manager.incrementTheme();
            EngineLoop.Step();
            Assert.Equal(Color.blue, img.color);
            Assert.Equal(1, PlayerPrefs.GetInt("ColorTheme"));
            manager.incrementTheme(); // 2 wraps to the first theme
            EngineLoop.Step();
            Assert.Equal(Color.red, img.color);
        }

        /// <summary>
        /// In the first row both flags take all of (0.1, 0.2, 0.3, 0.4). With setColor off, the 0.5
        /// grey stays but alpha becomes 0.4. With setAlpha off, the colour is taken but alpha stays
        /// 0.5.
        /// </summary>
        [Theory]
        [InlineData(true, true, 0.1f, 0.2f, 0.3f, 0.4f)]
        [InlineData(true, false, 0.5f, 0.5f, 0.5f, 0.4f)]
        [InlineData(false, true, 0.1f, 0.2f, 0.3f, 0.5f)]
        public void ColorFlagsPickTheChannels(bool setAlpha, bool setColor, float r, float g, float b, float a)
        {
            var img = UI<Image>("Panel");
            img.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            // Apply writes straight to the object's Image, with no frame needed.
            Col(new Color(0.1f, 0.2f, 0.3f, 0.4f), setAlpha, setColor).Apply(img.gameObject);
            Assert.Equal(new Color(r, g, b, a), img.color);
        }

        [Fact]
        public void ScriptableUIAppliesImageOnceWhileEnabled()
        {
            var panel = new GameObject("Panel", typeof(RectTransform));
            ((RectTransform)panel.transform).sizeDelta = new Vector2(400, 300);
            var theme = Asset<ScriptableImage>();
            theme.sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            theme.color = Col(Color.green, false); // RGB only, but a camera takes all
            theme.width = 50; // height 0 leaves heights alone
            var images = new List<Image>();
            foreach (string name in new[] { "Bar", "Icon", "Off" })
            {
                GameObject go = Inactive(name, panel.transform);
                images.Add(go.AddComponent<Image>());
                var ui = go.AddComponent<ScriptableUI>();
                ui.theme = theme;
                // Off keeps a disabled ScriptableUI, so its Image stays the default white with no
                // sprite. Its component is still gone afterwards, as the Assert.All over all three
                // images shows.
                ui.enabled = name != "Off";
                // Bar's x anchors span 0.5 to 1 of the panel. The asserted width of 300 shows that
                // the theme's width of 50 is not written on that stretched axis, and the height
                // keeps its 100.
                if (name == "Bar") ((RectTransform)go.transform).anchorMax = new Vector2(1, 0.5f);
                go.SetActive(true);
            }
            var cam = new GameObject("Cam").AddComponent<Camera>(); // a plain Transform
            cam.gameObject.SetActive(false);
            cam.gameObject.AddComponent<ScriptableUI>().theme = theme;
            cam.gameObject.SetActive(true);
            // The first step runs Start, which applies the theme and removes each ScriptableUI.
            // Changing the asset's colour and stepping again leaves everything green, so the theme
            // was applied once.
            EngineLoop.Step();
            theme.color.color = Color.blue;
            EngineLoop.Step();

            Assert.Equal(Color.green, images[0].color);
            Assert.Same(theme.sprite, images[1].sprite);
            Assert.Equal(new Vector2(300, 100), images[0].rectTransform.rect.size); // x stretched over half: 200 + 100
            Assert.Equal(new Vector2(50, 100), images[1].rectTransform.rect.size);
            Assert.Equal((Color.white, null), (images[2].color, images[2].sprite));
            Assert.All(images, i => Assert.Null(i.GetComponent<ScriptableUI>()));
            Assert.Equal(Color.green, cam.backgroundColor);
            Assert.Null(cam.GetComponent<ScriptableUI>());
        }

        [Fact]
        public void ListedTextWithoutUpdateChangesAppliesOnce()
        {
            var manager = UI<ScriptableUIListedManager>("Themes");
            var font = Asset<ScriptableFont>();
            font.font = new Font();
            font.fontSize = 30;
            var text = Asset<ScriptableText>();
            text.font = font;
            text.color = Col(Color.green);
            var label = UI<Text>("Label");
            var listed = label.gameObject.AddComponent<ScriptableUIListed>();
            // With updateChanges off, the listed component applies its theme at the first step and
            // removes itself. The later colour change and theme increment then reach nothing.
            listed.updateChanges = false;
            listed.theme = Themes(text);
            EngineLoop.Step();
            text.color.color = Color.red;
            manager.incrementTheme();
            EngineLoop.Step();

            // The font, the size of 30 and the green all come from that first application.
            Assert.Equal((font.font, 30, Color.green), (label.font, label.fontSize, label.color));
            Assert.Null(label.GetComponent<ScriptableUIListed>());
        }

        [Fact]
        public void StartRestoresThemeAndSetMainColor()
        {
            // The manager restores this index at the first step, as theme == 3 shows.
            PlayerPrefs.SetInt("ColorTheme", 3);
            var manager = UI<ScriptableUIListedManager>("Themes");
            manager.MainColorTheme = Themes(Col(Color.red), Col(Color.green));
            EngineLoop.Step();
            Assert.Equal(3, manager.theme);
            // Index 3 is past the two main colours, yet green, the second entry, comes back. The
            // string form wraps the text in a rich-text color tag with the colour's hex.
            Assert.Equal("<color=#00FF00>Score</color>", "Score".SetMainColor());
            var badge = UI<Image>("Badge");
            badge.gameObject.SetMainColor();
            Assert.Equal(Color.green, badge.color);

            // With no main colour list, SetMainColor falls back to white.
            manager.MainColorTheme = null;
            Assert.Equal("<color=#FFFFFF>Score</color>", "Score".SetMainColor());
        }

        /// <summary>
        /// The object is built inactive so group and callbackOnStart are set before the add-on's
        /// Awake, and isOn is set before the add-on is added. Each effect gets one-theme lists:
        /// green for on, gray for off, blue for disabled on and black for disabled off.
        /// </summary>
        static ScriptableUIToggleAddon Member(CustomToggleGroup group, string name, bool on, bool callbackOnStart = true)
        {
            GameObject go = Inactive(name);
            go.AddComponent<Toggle>().isOn = on;
            var addon = go.AddComponent<ScriptableUIToggleAddon>();
            addon.group = group;
            addon.callbackOnStart = callbackOnStart;
            addon.mods.Add(new scriptableToggleEffect
            {
                graphic = go.AddComponent<Image>(),
                onColor = Themes(Col(Color.green)), offColor = Themes(Col(Color.gray)),
                disableNOnColor = Themes(Col(Color.blue)), disableNOffColor = Themes(Col(Color.black))
            });
            go.SetActive(true);
            return addon;
        }

        [Fact]
        public void ToggleAddonsStyleStatesAndCapSwitchesOffOldest()
        {
            var group = UI<CustomToggleGroup>("Tabs");
            // The cap is two active toggles. Clicking A, B and C on in turn switches A, the
            // oldest, off, which leaves B then C in ActiveToggles.
            group.maxToggles = 2;
            var all = new List<ScriptableUIToggleAddon> { Member(group, "A", false), Member(group, "B", false), Member(group, "C", false) };
            EngineLoop.Step();
            all.ForEach(t => Click(t.GetComponent<Toggle>()));
            Assert.Equal(new[] { false, true, true }, all.ConvertAll(t => t.isOn));
            Assert.Equal(all.GetRange(1, 2), group.ActiveToggles);
            List<Color> Colors() => all.ConvertAll(t => t.GetComponent<Image>().color);
            Assert.Equal(new[] { Color.gray, Color.green, Color.green }, Colors());

            // With interactable off, after a step the disabled colours replace the normal ones:
            // black for off and blue for on.
            all.ForEach(t => t.GetComponent<Toggle>().interactable = false);
            EngineLoop.Step();
            Assert.Equal(new[] { Color.black, Color.blue, Color.blue }, Colors());
        }

        [Fact]
        public void GroupCapMinimumAndAllOff()
        {
            var group = UI<CustomToggleGroup>("Tabs");
            group.maxToggles = 2;
            group.minToggles = 1;
            var all = new List<ScriptableUIToggleAddon>();
            // All four start on with callbackOnStart false. After the first step only the last
            // two, C and D, stay on under the cap of two.
            foreach (string n in new[] { "A", "B", "C", "D" }) all.Add(Member(group, n, true, false));
            EngineLoop.Step();
            Assert.Equal(new[] { false, false, true, true }, all.ConvertAll(t => t.isOn));
            Assert.Equal(all.GetRange(2, 2), group.ActiveToggles);

            // Turning D off leaves C on alone, which still meets the minimum of one.
            all[3].isOn = false;
            all[2].isOn = false; // none left: the first one, A, comes on
            all[0].isOn = false; // A is skipped, B comes on
            Assert.Equal(new[] { false, true, false, false }, all.ConvertAll(t => t.isOn));
            Assert.Equal(all.GetRange(1, 1), group.ActiveToggles);

            // Dropping the minimum to 0 lets SetAllTogglesOff clear every toggle.
            group.minToggles = 0;
            group.SetAllTogglesOff();
            Assert.DoesNotContain(all, t => t.isOn);
            Assert.Empty(group.ActiveToggles);

            all[1].isOn = true;
            group.minToggles = 1;
            UnityEngine.Object.Destroy(all[1].gameObject); // B leaves: A comes on for the minimum
            // Destroy takes effect at the end of the frame, so the step is needed before the group
            // sees that B is gone.
            EngineLoop.Step();
            Assert.Equal(all.GetRange(0, 1), group.ActiveToggles);
        }

        [Fact]
        public void ToggleAddonCrossFadesInATenthOfARealSecond()
        {
            GameObject go = Inactive("Switch");
            var toggle = go.AddComponent<Toggle>();
            // The off colour is red at half alpha, on is green and disabled-on is blue. The effect
            // writes the CanvasRenderer colour, which is what Shown reads.
            var fx = new toggleEffect { graphic = go.AddComponent<Image>(), onColor = Color.green, offColor = new Color(1, 0, 0, 0.5f), disableNOnColor = Color.blue };
            go.AddComponent<ToggleAddon>().mods.Add(fx);
            string Shown() => fx.graphic.canvasRenderer.GetColor().ToString(); // rounded to 3 decimals
            go.SetActive(true);
            EngineLoop.Step(0.1f);
            Assert.Equal(fx.offColor.ToString(), Shown());

            // With a time scale of 0 the cross-fade still advances, so it runs on unscaled time.
            // Halfway, after 0.05 s of 0.1 s, red (1, 0, 0, 0.5) to green (0, 1, 0, 1) gives (0.5,
            // 0.5, 0, 0.75).
            Time.timeScale = 0;
            toggle.isOn = true;
            EngineLoop.Step(0.05f);
            Assert.Equal(new Color(0.5f, 0.5f, 0, 0.75f).ToString(), Shown());
            EngineLoop.Step(0.05f);
            Assert.Equal(Color.green.ToString(), Shown());

            // The toggle is on, so losing interactable fades it to the disabled-on colour, blue.
            toggle.interactable = false;
            EngineLoop.Step(0.1f);
            EngineLoop.Step(0.1f);
            Assert.Equal(Color.blue.ToString(), Shown());
        }

        [Fact]
        public void ToggleSeparateEventsSplitsTrueAndFalse()
        {
            var toggle = UI<Toggle>("Music");
            var events = toggle.gameObject.AddComponent<ToggleSeparateEvents>();
            int on = 0, off = 0;
            events.onValueTrue.AddListener(() => on++);
            events.onValueFalse.AddListener(() => off++);
            // The first click turns the toggle on and fires onValueTrue once, and the second turns
            // it off and fires onValueFalse once.
            Click(toggle);
            Click(toggle);
            Assert.Equal((1, 1), (on, off));
        }

        /// <summary>
        /// The link and disableGo are private fields, so they are set by reflection while the
        /// object is inactive, before Awake sees them.
        /// </summary>
        static Button Social(string link, bool disableGo)
        {
            GameObject go = Inactive("Social");
            var s = go.AddComponent<SocialMediaButton>();
            var f = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(SocialMediaButton).GetField("_link", f).SetValue(s, link);
            typeof(SocialMediaButton).GetField("disableGo", f).SetValue(s, disableGo);
            go.SetActive(true);
            return go.GetComponent<Button>();
        }

        [Fact]
        public void SocialMediaButtonOpensLinkEmptyHidesOrDisables()
        {
            // An empty link with disableGo off leaves the object shown but not interactable, and
            // giving it a link makes it interactable.
            Button empty = Social("", false), site = Social("https://sylalio.test/home", true);
            Assert.False(empty.interactable);
            empty.GetComponent<SocialMediaButton>().Link = "https://sylalio.test/news";
            Assert.True(empty.interactable);
            // With disableGo on, an empty link at start is also recovered by setting a link: the
            // button comes back interactable and active.
            Button later = Social("", true);
            later.GetComponent<SocialMediaButton>().Link = "https://sylalio.test/shop";
            Assert.True(later.interactable && later.gameObject.activeSelf);

            // The click opens the stored link, which Application.lastOpenedURL records. Clearing
            // the link on a disableGo button deactivates its object.
            Click(site);
            Assert.Equal("https://sylalio.test/home", Application.lastOpenedURL);
            site.GetComponent<SocialMediaButton>().Link = "";
            Assert.False(site.gameObject.activeSelf);
        }

        [Fact]
        public void SaveWritesJsonAndLoadReadsItBack()
        {
            var p = new Progress { player = "Lio", level = 3, scores = { 1.5f, 2f } };
            // Save writes under Application.persistentDataPath. The JSON keeps field order and
            // writes 2 as 2.0.
            SaveAPI.Save(p, "slot.json");
            string json = File.ReadAllText(Path.Combine(Application.persistentDataPath, "slot.json"));
            Assert.Equal("{\"player\":\"Lio\",\"level\":3,\"scores\":[1.5,2.0]}", json);

            Progress loaded = null;
            // Load returns true and fills the null ref with the values read from the file.
            Assert.True(SaveAPI.Load("slot.json", ref loaded));
            Assert.Equal((p.player, p.level), (loaded.player, loaded.level));
            Assert.Equal(p.scores, loaded.scores);
        }

        [Fact]
        public void LoadOfMissingOrBadFileFailsAndKeepsValue()
        {
            var kept = new Progress { level = 9 };
            Progress value = kept;
            // A missing file and a cut-off JSON text both make Load return false and leave the ref
            // pointing at the same object.
            Assert.False(SaveAPI.Load("none.json", ref value));
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "bad.json"), "{\"level\":");
            Assert.False(SaveAPI.Load("bad.json", ref value));
            Assert.Same(kept, value);
            // Save does not create directories, so a path into a missing folder throws.
            Assert.Throws<DirectoryNotFoundException>(() => SaveAPI.Save(kept, "no/such/dir.json"));
        }

        [Fact]
        public void AutoSaveRestoresAndSavesSliderAndToggle()
        {
            PlayerPrefs.SetFloat("volume", 0.25f);
            var slider = UI<Slider>("Volume");
            // overrideName sets the PlayerPrefs key. Without it, as on the toggle, the object's
            // name, Music, is the key. The first step restores 0.25 from the stored value.
            slider.gameObject.AddComponent<AutoSaveUIValue>().overrideName = "volume";
            var music = UI<Toggle>("Music");
            music.gameObject.AddComponent<AutoSaveUIValue>();
            EngineLoop.Step();
            Assert.Equal(0.25f, slider.value);

            // Each change is saved at once, with no step in between, and the toggle's bool is
            // stored as the int 1.
            slider.value = 0.75f;
            music.isOn = true;
            Assert.Equal((0.75f, 1), (PlayerPrefs.GetFloat("volume"), PlayerPrefs.GetInt("Music")));
        }

        [Fact]
        public void AutoSaveRestoresAndSavesGroupByNames()
        {
            // The group's key is its object name, Choice. The stored value names C, so after the
            // first step only C is on, even though A was set on when built.
            PlayerPrefs.SetString("Choice", "C\a");
            var group = UI<ToggleGroup>("Choice");
            group.gameObject.AddComponent<AutoSaveUIValue>();
            var toggles = new List<string> { "A", "B", "C" }.ConvertAll(n =>
            {
                var t = UI<Toggle>(n); t.isOn = n == "A"; t.group = group; return t;
            });
            EngineLoop.Step();
            Assert.Equal(new[] { false, false, true }, toggles.ConvertAll(t => t.isOn));

            // Each click saves at once and stores the newly chosen toggle's name in the same form.
            Click(toggles[0]);
            Assert.Equal("A\a", PlayerPrefs.GetString("Choice"));
            Click(toggles[1]);
            Assert.Equal("B\a", PlayerPrefs.GetString("Choice"));
        }
    }
}
