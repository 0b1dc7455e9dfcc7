/*
 * Detects swipes in one chosen direction from mouse drags and touches and invokes a UnityEvent for
 * each. Each left click and each new touch starts its own coroutine. That coroutine waits for the
 * release, then checks direction with isLookingAt and checks distance and speed against the static
 * pixel limits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SylaLio {

public class SwipeEvent : MonoBehaviour {
  //In pixels
  private static int minDistance = 100;
  private static int maxDistance = 300;
  private static int pixelsPerSeconds = 1000;
  public WayIn swipe = WayIn.Bottom;
  public UnityEvent unityEvent;
  public float degree;

  protected virtual void Update () {
    foreach (Touch touch in Input.touches) {
      if (touch.phase == TouchPhase.Began)
        StartCoroutine (TouchEvent (touch.fingerId));
    }
    if (Input.GetMouseButtonDown (0)) {
      StartCoroutine (MouseEvent ());
    }
  }
  bool isLookingAt (Vector2 mouvement) {
    degree = mouvement.ToAngle ();
    // The angle is offset by 90, wrapped to 0..360, divided by 90, rounded and wrapped to 0..3.
    // Each WayIn value therefore covers a 90° sector.
    if (Mathf.RoundToInt (Mathf.Repeat (degree + 90, 360) / 90) % 4 == (int) swipe) {
      return true;
    }
    return false;
  }
  IEnumerator MouseEvent () {
    var timeStamp = Time.unscaledTime;
    Vector2 startPos = Input.mousePosition;
    yield return new WaitUntil(() => Input.GetMouseButtonUp(0));
    if (isLookingAt (startPos.Direction (Input.mousePosition))) {
      var distance = Vector2.Distance (startPos, Input.mousePosition);
      // A swipe counts past 300 pixels, or past 100 pixels when faster than 1000 pixels per
      // second. For example, 150 pixels in 0.1 s (1500/s) qualifies, while 150 pixels in 0.5 s
      // (300/s) does not.
      if (distance > maxDistance || (distance > minDistance && distance / (Time.unscaledTime - timeStamp) > pixelsPerSeconds)) {
        OnSwipe ();
      }
    }
  }

  /// <summary>
  /// Finds the live touch for a finger id. A finger no longer listed yields a default Touch.
  /// </summary>
  private Touch GetTouch (int fingerID) {
    foreach (Touch touch in Input.touches) {
      if (touch.fingerId == fingerID) {
        return touch;
      }
    }
    return new Touch ();
  }

  IEnumerator TouchEvent (int fingerID) {
    Touch t = GetTouch (fingerID);
    var timeStamp = Time.unscaledTime;
    Vector2 startPos = t.position;
    // Start position and time are captured on the first frame, and the touch is read again after
    // it ends or is cancelled.
    yield return new WaitUntil(() => ((GetTouch (fingerID).phase == TouchPhase.Ended) || (GetTouch (fingerID).phase == TouchPhase.Canceled)));
    t = GetTouch (fingerID);
    if (isLookingAt (startPos.Direction (t.position))) {
      var distance = Vector2.Distance (startPos, t.position);
      if (distance > maxDistance || (distance > minDistance && distance / (Time.unscaledTime - timeStamp) > pixelsPerSeconds)) {
        OnSwipe ();
      }
    }
  }

  /// <summary>
  /// Virtual, so subclasses can react to a swipe instead of, or besides, the event.
  /// </summary>
  protected virtual void OnSwipe () {
    unityEvent.Invoke ();
  }
}

}
