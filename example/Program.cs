using System;
using SylaLio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: builds a small screen from the project's classes (a Canvas, a FrameMasterManager, two
/// FrameMaster panels with a ComeIn_Fade child each), focuses the first panel, then the second, then presses Escape
/// so Frame_ReturnBT goes back, stepping frames and printing each panel after each step.
/// </summary>
static class Example
{
    static FrameMaster first, second;

    static FrameMaster Panel(string name, Transform canvas)
    {
        var panel = new GameObject(name, typeof(RectTransform), typeof(Image));
        panel.transform.SetParent(canvas, false);
        var label = new GameObject(name + " label", typeof(RectTransform), typeof(Text), typeof(ComeIn_Fade));
        label.transform.SetParent(panel.transform, false);
        return panel.AddComponent<FrameMaster>();
    }

    static void Print(string phase)
    {
        foreach (FrameMaster panel in new[] { first, second })
            Console.Write(string.Format("  {0}: {1,-18} {2,-8}", panel.name, ((RectTransform)panel.transform).anchoredPosition,
                panel.gameObject.activeSelf ? "active" : "inactive"));
        Console.WriteLine(" t={0:0.0} {1}", Time.time, phase);
    }

    static void Steps(string phase, int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step(0.1f);
            Print(phase);
        }
    }

    static void Main()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        new GameObject("FrameMasterManager").AddComponent<FrameMasterManager>();
        first = Panel("First", canvas.transform);
        second = Panel("Second", canvas.transform);
        Steps("start", 1);
        first.FocusOnSelf();
        Steps("focus First", 8);
        second.FocusOnSelf();
        Steps("focus Second", 8);
        Input.SetKey(KeyCode.Escape, true);
        Steps("Escape down", 1);
        Input.SetKey(KeyCode.Escape, false);
        Steps("Escape up: back", 8);
    }
}
