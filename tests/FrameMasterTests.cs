/*
 * Checks that focusing one FrameMaster panel after another slides the newer panel to the canvas
 * centre and sends the older one off screen, inactive. EngineLoop is static shared state, so the
 * constructor and Dispose reset it and the assembly attribute stops tests from running in
 * parallel.
 */
using System;
using SylaLio;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SylaLio.Tests
{
    public class FrameMasterTests : IDisposable
    {
        public FrameMasterTests() { EngineLoop.Reset(); }

        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>
        /// Parents with worldPositionStays false so the panel keeps its default local placement
        /// under the canvas.
        /// </summary>
        static FrameMaster Panel(string name, GameObject canvas)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(canvas.transform, false);
            return go.AddComponent<FrameMaster>();
        }

        static void AssertNear(Vector2 expected, Vector2 actual)
        {
            Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " but was " + actual);
        }

        [Fact]
        public void FocusSlidesTheSecondPanelInAndTheFirstOut()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            FrameMaster first = Panel("First", canvas), second = Panel("Second", canvas);
            // One step first lets both panels run their start-up frame before any focus.
            EngineLoop.Step();
            first.FocusOnSelf();
            // Each one-second run lets the slide finish before the next focus.
            EngineLoop.Run(1f);
            second.FocusOnSelf();
            EngineLoop.Run(1f);

            AssertNear(Vector2.zero, ((RectTransform)second.transform).anchoredPosition);
            Assert.True(second.gameObject.activeSelf);
            // The first panel leaves the opposite way of the second's Top entrance: below the 1920x1080 screen plus margin.
            AssertNear(new Vector2(0, -1112), ((RectTransform)first.transform).anchoredPosition);
            Assert.False(first.gameObject.activeSelf);
        }
    }
}
