/*
 * Records the order in which FrameMasters gain focus so that Escape or GoToLast can step back one.
 * Initialize runs on load, hooks RegisterLastFocus to FrameMaster.focusOnTarget and names the
 * singleton; each focus then appends a new FrameMaster or, for one already recorded, drops every
 * entry after it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
namespace SylaLio
{
public class Frame_ReturnBT : Singleton<Frame_ReturnBT>
{
  static  List<FrameMaster> FrameSequence =new List<FrameMaster>();

  static FrameMaster lastFM => FrameSequence.Count > 1 ? FrameSequence[FrameSequence.Count - 2] : null;
  static FrameMaster currentFM => FrameSequence.Count > 0 ? FrameSequence[FrameSequence.Count - 1] : null;
  public static FocusOnTarget onReturnCancelled;

  [RuntimeInitializeOnLoadMethod]
  static void Initialize()
  {
    Debug.Log("Initialize".red());
    FrameMaster.focusOnTarget += RegisterLastFocus;
    if (!Singleton<Frame_ReturnBT>.IsInitialized) Singleton<Frame_ReturnBT>.Instance.name = "ReturnMaster";
  }
  static void RegisterLastFocus(FrameMaster master,WayIn? way = null)
  {
    if (!FrameSequence.Contains(master)) FrameSequence.Add(master);
    else RemoveAfter(master);
  }
  static void RemoveAfter(FrameMaster master)
  {
    List<FrameMaster> kept = new List<FrameMaster>();
    // Example: with [A, B, C] and focus returning to A, only A is kept; pushing i past Count stops
    // the loop right after master is added.
    for(int i = 0; i < FrameSequence.Count; i++) {
      if (master != FrameSequence[i]) kept.Add(FrameSequence[i]);
      else
      {
        kept.Add(FrameSequence[i]);
        i = FrameSequence.Count + 1;
      }
    }
    FrameSequence.Clear();FrameSequence = kept;
  }
  void Update()
  {
    
    if (Input.GetKeyUp(KeyCode.Escape))
    {
      if (!QuestionPOPUP.isOn)
        GoToLast();
    }
  }
  public static void GoToLast()
  {
    // Going back calls focusOnTarget, which reaches RegisterLastFocus and trims the current entry
    // off the history.
    if (lastFM && currentFM && currentFM.autoReturnAllowed)
    {
      Debug.Log("To lastFM : " + lastFM);
      FrameMaster.focusOnTarget(lastFM, WayInExtension.oposite(currentFM.wayIn));
    }
    else if(currentFM && onReturnCancelled != null) onReturnCancelled(currentFM, currentFM.wayIn);
  }
}
}
