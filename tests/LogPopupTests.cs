/*
 * Tests for the logging helpers and for the chat and popup components, run on the simulated engine
 * loop, where EngineLoop.Run advances time in seconds. They check Debog messages in the console
 * and in the Deboger and Debogger texts, and Debog.Box corners under rotation. They also check
 * LogChat's two text slots over time, and the slide, buttons and callbacks of QuestionPOPUP and
 * WaitingPOPUP. These components are reached through static calls and the static isOn flag, so
 * each test starts from a reset loop with isOn cleared. The popup builders step one frame before
 * returning the popup.
 */
using System;
using System.Collections.Generic;
using SylaLio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Q = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, UnityEngine.Events.UnityAction>>;

namespace SylaLio.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the reset runs around every test.
    /// </summary>
    public class LogPopupTests : IDisposable
    {
        /// <summary>
        /// isOn is static, so without this a popup left shown by an earlier test would still read
        /// as on.
        /// </summary>
        public LogPopupTests() { EngineLoop.Reset(); QuestionPOPUP.isOn = false; }

        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>
        /// Every element is 200 × 60, and its components are added after parenting.
        /// </summary>
        static RectTransform Rect(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            ((RectTransform)go.transform).sizeDelta = new Vector2(200, 60);
            return (RectTransform)go.transform;
        }

        static Text Label(string name, Transform parent) { return Rect(name, parent, typeof(Text)).GetComponent<Text>(); }

        static Transform Canvas() { return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform; }

        /// <summary>
        /// Compares two vectors within 0.01 and prints both on failure.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

        static KeyValuePair<string, UnityAction> Ask(string key, UnityAction action) { return new KeyValuePair<string, UnityAction>(key, action); }

        // Job 1: Debog feeds a Deboger (last messageCount, newest first) and a Debogger's Text and TextMesh.
        [Fact]
        public void DebogReachesTheConsoleAndTheOnScreenLogsNewestFirst()
        {
            var logGo = new GameObject("Log", typeof(RectTransform));
            // The object stays inactive while logErything and messageCount are set, so the
            // component enables with them.
            logGo.SetActive(false);
            var deboger = logGo.AddComponent<Deboger>();
            deboger.logErything = false;
            deboger.messageCount = 2;
            logGo.SetActive(true);
            var debogger = new GameObject("Chat", typeof(RectTransform), typeof(Text), typeof(TextMesh)).AddComponent<Debogger>();
            debogger.msgsCount = 1;
            EngineLoop.Step();
            var console = new List<string>();
            // Subscribed only after the components are up, so it records exactly the three
            // messages below, the error included.
            Application.logMessageReceivedThreaded += (message, trace, type) => console.Add(message);

            Debog.Log("a"); Debog.Log("b"); Debog.Log("c", LogType.Error);
            EngineLoop.Step();

            Assert.Equal(new[] { "a", "b", "c" }, console);
            // messageCount 2 keeps the newest two, c then b, each ended by a newline.
            Assert.Equal("c\nb\n", logGo.GetComponent<Text>().text);
            // Only Log messages reach onDebug, and the Debogger keeps the newest msgsCount: b.
            Assert.Equal("b\n|b\n", debogger.GetComponent<Text>().text + "|" + debogger.GetComponent<TextMesh>().text);
        }

        [Fact]
        public void DebogerLogErythingErrorOnlyAndShowTrace()
        {
            EngineLoop.Step();
            // errorOnly keeps errors and asserts, newest first, so check comes before bad; plain
            // and note are left out.
            var errors = new GameObject("Errors", typeof(RectTransform)).AddComponent<Deboger>();
            errors.errorOnly = true;
            var traced = new GameObject("Traced", typeof(RectTransform)).AddComponent<Deboger>();
            // showTrace adds the stack trace, so the first message begins with plain and a
            // newline, and its trace names this class.
            traced.showTrace = true;

            Debug.Log("plain"); Debug.LogError("bad"); Debog.Log("note"); Debog.Log("check", LogType.Assert);
            EngineLoop.Step();

            Assert.Equal("check\nbad\n", errors.GetComponent<Text>().text);
            Assert.StartsWith("plain\n", traced.messages[0]);
            Assert.Contains(nameof(LogPopupTests), traced.messages[0]);
            // Debog.Log reaches it once, through the console (with its trace).
            Assert.Single(traced.messages, m => m.StartsWith("note"));

            // Disabling stops it from listening, so a later Debug.Log adds nothing.
            int heard = traced.messages.Count;
            traced.enabled = false;
            Debug.Log("unheard");
            Assert.Equal(heard, traced.messages.Count);
        }

        [Fact]
        public void BoxCornersTurnAboutTheOriginAndMirrorToTheBack()
        {
            // Against these numbers, frontTopLeft lies at (-1, 2, -3) from the centre (10, 0, 0);
            // the turn takes that offset to (-3, 2, 1), which gives (7, 2, 1).
            var box = new Debog.Box(new Vector3(10, 0, 0), new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
            // A quarter turn about y takes (x, y, z) to (z, y, -x).
            Near(new Vector3(7, 2, 1), box.frontTopLeft);
            // backTopLeft lies at (-1, 2, 3) from the centre; turned, that is (3, 2, 1), and plus
            // 10 in x it gives 13.
            Near(new Vector3(13, 2, 1), box.backTopLeft);
            // Rotate turns further from the current rotation: half a turn in all takes (-1, 2, -3)
            // to (1, 2, 3), which gives (11, 2, 3).
            box.Rotate(Quaternion.Euler(0, 90, 0));
            Near(new Vector3(11, 2, 3), box.frontTopLeft);
        }

        static LogChat Chat()
        {
            RectTransform rt = Rect("Chat", Canvas());
            // The object stays inactive so that t1 and t2 are set before the chat enables.
            rt.gameObject.SetActive(false);
            var chat = rt.gameObject.AddComponent<LogChat>();
            chat.t1 = Label("T1", rt); chat.t2 = Label("T2", rt);
            rt.gameObject.SetActive(true);
            return chat;
        }

        /// <summary>
        /// The key is down for one frame, then time runs for the given seconds with the key up.
        /// </summary>
        static void Press(KeyCode key, float seconds)
        {
            Input.SetKey(key, true);
            EngineLoop.Step();
            Input.SetKey(key, false);
            EngineLoop.Run(seconds);
        }

        /// <summary>
        /// Checks the text, local y, uniform scale and alpha, the alpha to three decimals.
        /// </summary>
        static void Shown(Text t, string text, float y, float scale, float alpha)
        {
            Assert.Equal(text, t.text);
            Near(new Vector3(0, y, 0), t.transform.localPosition);
            Near(Vector3.one * scale, t.transform.localScale);
            Assert.Equal(alpha, t.color.a, 3);
        }

        // Job 2: queued messages take the two slots in turns; the showing one moves up by height and shrinks.
        [Fact]
        public void LogChatShowsPushedMessagesInTurnsPushingTheOlderUp()
        {
            LogChat chat = Chat(), off = Chat();
            // Push is static, yet the disabled chat shows nothing while the enabled one takes all
            // three messages.
            off.enabled = false;
            EngineLoop.Step();
            LogChat.Push("a"); LogChat.Push("b"); LogChat.Push("c");

            // At 1.8 s, a is fully shown in t1, and t2 is still empty.
            EngineLoop.Run(1.8f);
            Shown(chat.t1, "a", 0, 1, 1);
            Assert.Equal("", chat.t2.text);
            // b waits until half the disclose delay (3.3 / 2) before a's end at 3.6 s: 1.95 s.
            EngineLoop.Run(0.6f);
            Shown(chat.t2, "b", 0, 1, 1);
            // a, now the older message, sits 5 up at 0.9 scale.
            Shown(chat.t1, "a", 5, .9f, 1);
            // c takes t1 again once it is free and b is 1.65 s from its end, at 3.9 s.
            EngineLoop.Run(1.9f);
            Shown(chat.t1, "c", 0, 1, 1);
            Shown(chat.t2, "b", 5, .9f, 1);
            Assert.Equal("", off.t1.text);
        }

        [Fact]
        public void LogChatSpacePushesNumberedMessagesAndAGoneSlotStays()
        {
            LogChat chat = Chat();
            // Space pushes MSG Sent with a count starting at 0; after 4 s the first message is
            // past its end at 3.6 s and faded to alpha 0.
            Press(KeyCode.Space, 4f);
            Shown(chat.t1, "MSG Sent0", 0, 1, 0);
            // The second push takes t2, and the faded t1 is not pushed up: it stays at y 0 and
            // scale 1.
            Press(KeyCode.Space, .5f);
            Shown(chat.t2, "MSG Sent1", 0, 1, 1);
            Shown(chat.t1, "MSG Sent0", 0, 1, 0);
        }

        [Fact]
        public void LogChatDisabledStopsItsLoopAndEnabledRunsOne()
        {
            LogChat chat = Chat();
            EngineLoop.Step();
            LogChat.Push("a"); LogChat.Push("b");
            EngineLoop.Run(1f);
            chat.enabled = false;
            // Its loop stops: b stays queued while the chat is off.
            EngineLoop.Run(2f);
            Assert.Equal("", chat.t2.text);
            chat.enabled = true;
            // The new loop takes b once a's slot is free, at 3.6 s.
            EngineLoop.Run(1f);
            // b takes t1, the freed slot, and t2 stays empty.
            Shown(chat.t1, "b", 0, 1, 1);
            Assert.Equal("", chat.t2.text);
        }

        static Text Template(string name, Transform parent, out ITactileButton button)
        {
            // Image, Button and ITactileButton sit on one object, with a Text child as the label.
            RectTransform rt = Rect(name, parent, typeof(Image), typeof(Button), typeof(ITactileButton));
            button = rt.GetComponent<ITactileButton>();
            return Label(name + " label", rt);
        }

        // The popup is half the screen high: parked at -540 - 128 on a 1080 screen.
        static QuestionPOPUP Question(out RectTransform list)
        {
            RectTransform rt = Rect("Popup", Canvas());
            // The anchors cover the middle half of the height, so on a 1080 screen the popup is
            // 540 high.
            rt.anchorMin = new Vector2(.5f, .25f); rt.anchorMax = new Vector2(.5f, .75f); rt.sizeDelta = new Vector2(800, 0);
            var popup = rt.gameObject.AddComponent<QuestionPOPUP>();
            popup.Title = Label("Title", rt); popup.stateInf = Label("Info", rt);
            popup.loadGO = Rect("Loader", rt, typeof(LoadingAnim)).gameObject;
            list = Rect("Buttons", rt, typeof(VerticalSpacing));
            popup.reAligner = list.GetComponent<VerticalSpacing>();
            // The accent and discreet templates are cloned for each question; out hands each
            // ITactileButton to the popup's fields.
            popup.accentLabel = Template("Accent", list, out popup.accentTacticleButton);
            popup.discretLabel = Template("Discreet", list, out popup.maskedTacticleButton);
            EngineLoop.Step();
            return popup;
        }

        static void Button(Transform b, string key, float y)
        {
            Assert.Equal(key, b.GetComponent<ITactileButton>().inputButtonName);
            Assert.Equal(key, b.GetComponentInChildren<Text>().text);
            // The image and label alphas sum to 2 only when both have faded in fully.
            Assert.Equal(2f, b.GetComponent<Image>().color.a + b.GetComponentInChildren<Text>().color.a, 3);
            Assert.Equal(y, b.localPosition.y, 3);
        }

        // Job 3: Show slides the popup in with one faded-in button per question; a click runs the action, then Hide.
        [Fact]
        public void QuestionPopupClickRunsTheActionThenHides()
        {
            QuestionPOPUP popup = Question(out RectTransform list);
            // Before Show, the popup is parked at -540 - 128.
            Near(new Vector3(0, -668, 0), popup.transform.localPosition);
            bool onDuringSave = false;
            // There is one accent question, Save, and one discreet question, Quit; Save's action
            // reads isOn while it runs.
            popup.Show("Save changes?", "Unsaved work", new Q { Ask("Save", () => onDuringSave = QuestionPOPUP.isOn) }, new Q { Ask("Quit", null) });
            EngineLoop.Run(.5f);

            Near(Vector3.zero, popup.transform.localPosition);
            // The title is upper-cased, and the info text is kept as given.
            Assert.Equal("SAVE CHANGES? Unsaved work", popup.Title.text + " " + popup.stateInf.text);
            Assert.True(QuestionPOPUP.isOn && popup.loadGO.activeSelf);
            // The two templates plus one clone for each question.
            Assert.Equal(4, list.childCount);
            // Discreet first; the inactive templates take no space. 60 high, so the centres are 30 below each top.
            Button(list.GetChild(2), "Quit", -30);
            Button(list.GetChild(3), "Save", -90);

            // The click runs Save's action first, while isOn is still true, and then hides the
            // popup.
            list.GetChild(3).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
            Assert.True(onDuringSave && !QuestionPOPUP.isOn);
            EngineLoop.Run(.5f);
            Near(new Vector3(0, -668, 0), popup.transform.localPosition);
            // Only the templates remain, because the hide removed the clones.
            Assert.Equal(2, list.childCount);
        }

        [Fact]
        public void QuestionPopupTextsButtonsAutoHideAndScreenChange()
        {
            QuestionPOPUP popup = Question(out RectTransform list);
            int stays = 0;
            popup.Show("First", "info", null, new Q { Ask("A", null), Ask("B", null) });
            EngineLoop.Run(.5f);
            // This Show on an already shown popup replaces the questions. With its two false
            // flags, the loader is off and a click leaves the popup up, as the asserts below show.
            popup.Show("Second", null, new Q { Ask("Stay", () => stays++) }, null, false, false);
            // A null title keeps SECOND, so only the info changes.
            QuestionPOPUP.ChangeText(null, "step 2");
            Assert.Equal("SECOND step 2", popup.Title.text + " " + popup.stateInf.text);
            Assert.False(popup.loadGO.activeSelf);
            // A and B fade out and take no layout space, so Stay aligns at the top at once.
            Assert.True(list.GetChild(2).GetComponent<LayoutElement>().ignoreLayout);
            Assert.Equal(-30f, list.GetChild(4).localPosition.y, 3);
            EngineLoop.Run(.5f);
            // After 0.5 s, A and B are gone, so child 2 is now Stay.
            list.GetChild(2).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
            // A screen change while the popup is shown keeps it at the centre.
            Screen.SetResolution(1920, 720, false, 60);
            EngineLoop.Run(.5f);
            Assert.True(stays == 1 && QuestionPOPUP.isOn);
            Near(Vector3.zero, popup.transform.localPosition);

            QuestionPOPUP._Hide();
            EngineLoop.Run(.5f);
            // Hidden on the 720 screen, it parks at -360 - 128 = -488; the next screen change
            // moves it to -540 - 128 after one step.
            Near(new Vector3(0, -488, 0), popup.transform.localPosition);
            Screen.SetResolution(1920, 1080, false, 60);
            EngineLoop.Step();
            Near(new Vector3(0, -668, 0), popup.transform.localPosition);
        }

        static ITactileButton Choice(string name, Transform parent, out Text label)
        {
            // There is no Button here: the ITactileButton alone takes the presses.
            RectTransform rt = Rect(name, parent, typeof(Image), typeof(ITactileButton));
            label = Label(name + " label", rt);
            return rt.GetComponent<ITactileButton>();
        }

        static WaitingPOPUP Waiting()
        {
            RectTransform rt = Rect("Waiting", Canvas());
            // Fields are set after the component is added; the Step below runs before the first
            // assertion, where the popup sits parked at world y -540.
            var popup = rt.gameObject.AddComponent<WaitingPOPUP>();
            popup.label = Label("Title", rt); popup.stateInf = Label("Info", rt);
            popup.loader = Rect("Loader", rt, typeof(LoadingAnim)).GetComponent<LoadingAnim>();
            popup.validate = Choice("Yes", rt, out popup.option1Label);
            popup.refuse = Choice("No", rt, out popup.option2Label);
            popup.cancel = Choice("Cancel", rt, out _);
            EngineLoop.Step();
            return popup;
        }

        // A press, then a release inside the button: it reads released for one frame.
        static void Release(ITactileButton b)
        {
            // The pointer is placed at the button's own position, so the release counts as inside
            // it.
            var e = new PointerEventData(null) { position = b.transform.position };
            b.OnPointerDown(e);
            EngineLoop.Step();
            b.OnPointerUp(e);
            EngineLoop.Run(.5f);
        }

        [Fact]
        public void WaitingPopupAskAnswersTrueOnValidate()
        {
            WaitingPOPUP popup = Waiting();
            Near(new Vector3(960, -540, 0), popup.transform.position);
            bool? chosen = null;
            // chosen stays null until an answer button is released.
            WaitingPOPUP.Ask("Delete file?", "Yes", "No", b => chosen = b, true);
            EngineLoop.Run(.5f);

            Near(new Vector3(960, 540, 0), popup.transform.position);
            Assert.Equal("Delete file?||Yes|No", string.Join("|", popup.label.text, popup.stateInf.text, popup.option1Label.text, popup.option2Label.text));
            Assert.True(popup.loader.animate && popup.validate.gameObject.activeSelf && popup.refuse.gameObject.activeSelf && !popup.cancel.gameObject.activeSelf);
            Assert.Null(chosen);

            Release(popup.validate);
            // Validate answers true, then the popup parks and the loader stops.
            Assert.True(chosen);
            Near(new Vector3(960, -540, 0), popup.transform.position);
            Assert.False(popup.loader.animate);
        }

        [Fact]
        public void WaitingPopupRefuseHideAndCancel()
        {
            WaitingPOPUP popup = Waiting();
            var answers = new List<string>();
            WaitingPOPUP.Ask("Old?", "Yes", "No", b => answers.Add("old " + b));
            // A second Ask replaces the first, so the old callback is not called.
            WaitingPOPUP.Ask("New?", "Yes", "No", b => answers.Add("new " + b));
            Release(popup.refuse);
            // Hide on an open Ask answers it false.
            WaitingPOPUP.Ask("Hidden?", "Yes", "No", b => answers.Add("hidden " + b));
            EngineLoop.Run(.5f);
            WaitingPOPUP.Hide();
            EngineLoop.Run(.5f);

            // Show with a cancel action shows only cancel, with the loader running.
            WaitingPOPUP.Show("Working", () => answers.Add("cancel"));
            // A null title keeps Working.
            WaitingPOPUP.ChangeText(null, "50%");
            EngineLoop.Run(.5f);
            Assert.Equal("Working 50%", popup.label.text + " " + popup.stateInf.text);
            Assert.True(popup.cancel.gameObject.activeSelf && popup.loader.animate && !popup.validate.gameObject.activeSelf && !popup.refuse.gameObject.activeSelf);
            Release(popup.cancel);
            // Hide on a Show does not run its cancel action, so cancel 2 is not recorded.
            WaitingPOPUP.Show("Working", () => answers.Add("cancel 2"));
            EngineLoop.Run(.5f);
            WaitingPOPUP.Hide();
            EngineLoop.Run(.5f);
            Assert.Equal(new[] { "new False", "hidden False", "cancel" }, answers);
            Near(new Vector3(960, -540, 0), popup.transform.position);
        }

        [Fact]
        public void WaitingPopupFollowUpFromACallbackStaysUp()
        {
            WaitingPOPUP popup = Waiting();
            var answers = new List<string>();
            // Each callback opens the next question from inside the previous answer.
            WaitingPOPUP.Show("Working", () => WaitingPOPUP.Ask("Stop?", "Yes", "No", b => WaitingPOPUP.Ask("Sure?", "Yes", "No", c => answers.Add("sure " + c))));
            Release(popup.cancel);
            // Answering Stop opens Sure, and the popup stays up at world y 540 with Sure's title
            // instead of parking.
            Release(popup.validate);
            Assert.Equal("Sure?", popup.label.text);
            Near(new Vector3(960, 540, 0), popup.transform.position);
            Release(popup.validate);
            Assert.Equal(new[] { "sure True" }, answers);
        }
    }
}
