/*
 * Presents an on-screen pad as a joystick axis for InputManager. The value is the pad's offset
 * from its parent's centre, scaled so the parent's edges read about plus or minus one. Update
 * caches that value and can print it. A coroutine started once in Start tracks which step band the
 * value falls in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio {

public class TactileJoystick : OtherJoystick {

  public Transform pad;
  public Text textValue;
  [Range (0f, 1f)][Tooltip ("Work in negatives and ignores 0")]
  public float stepsVibration = 0.2f;
  [Range (0f, 1f)][Tooltip ("Work in negatives and ignores 0")]
  public float biggerStepsVibration = 1f;
  public Vector2 value = Vector2.zero;
  public Vector2Int lastStep = Vector2Int.zero;
  public bool vibrateOnSteps = false;
  public Vector2Int lastBigStep = Vector2Int.zero;

  public override Vector2 axisValue {
    get {
      // A free-draggable pad supplies its own value, skipping the rect math.
      if (pad.GetComponent<ITacticleFreeDraggable> ()) {
        return pad.GetComponent<ITacticleFreeDraggable> ().axisValue;
      }
      Vector2 padPos = pad.localPosition;
      if (pad.GetComponent<ITactileDraggable> ()) {
        padPos = pad.GetComponent<ITactileDraggable> ().localPos;
      }
      Vector2 halfSize = new Vector2 (((RectTransform)pad.parent).rect.width, ((RectTransform)pad.parent).rect.height) / 2;
      // Example: a 200 by 100 parent with the pad at (50, 25) gives (0.5, 0.5).
      return (padPos / halfSize);
    }
  }

  private void Start () {
    if (!pad) {
      pad = transform.GetChild (0);
    }
    StartCoroutine (VibrateOnStep ());
  }
  private void Update () {
    value = axisValue;
    if (textValue) {
      string xText = Mathf.Abs (axisValue.x).ToString ();
      string yText = Mathf.Abs (axisValue.y).ToString ();
      // Keeps at most four characters of the absolute value, so -0.12345 shows as -0.12.
      // Mathf.Sign returns 1 for zero, so zero gets no minus sign.
      xText = xText.Substring (0, Mathf.Clamp (4, 0, xText.Length));
      yText = yText.Substring (0, Mathf.Clamp (4, 0, yText.Length));
      if (Mathf.Sign (axisValue.x) < 0) {
        xText = "-" + xText;
      }
      if (Mathf.Sign (axisValue.y) < 0) {
        yText = "-" + yText;
      }
      // The larger axis is shown, and y is always shown under lockX. A lockY pad then overrides
      // this to x.
      if (Mathf.Abs (axisValue.y) > Mathf.Abs (axisValue.x) || (pad.GetComponent<ITactileDraggable> () && (pad.GetComponent<ITactileDraggable> ().lockX))) {
        textValue.text = yText;
      } else {
        textValue.text = xText;
      }
      if (pad.GetComponent<ITactileDraggable> () && (pad.GetComponent<ITactileDraggable> ().lockY)) {
        textValue.text = xText;
      }
    }
  }
  IEnumerator VibrateOnStep () {
    if (stepsVibration > 0f) {

      Vector2 steps = axisValue.Abs () / stepsVibration;
      lastStep = new Vector2Int (Mathf.FloorToInt (steps.x), Mathf.FloorToInt (steps.y));
      // The band index is the floor of each absolute component divided by stepsVibration: 0.45
      // with 0.2 gives 2. The loop runs only while vibrateOnSteps stays true and is not restarted
      // once it ends.
      while (vibrateOnSteps) {
        steps = axisValue.Abs () / stepsVibration;
        if (lastStep != new Vector2Int (Mathf.FloorToInt (steps.x), Mathf.FloorToInt (steps.y))) {
          lastStep = new Vector2Int (Mathf.FloorToInt (steps.x), Mathf.FloorToInt (steps.y));
        }
        steps = axisValue.Abs () / biggerStepsVibration;
        yield return null;
      }
    }
  }
}

}
