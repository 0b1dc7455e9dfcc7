/*
 * A tactile on/off switch that animates a dot and a fill image between two sides and can persist
 * its value in PlayerPrefs under valueName. Instances register in a static list on Start. GetState
 * therefore answers from a live toggle first, then from saved prefs, and otherwise returns false.
 * A pointer release that the base does not skip flips the value.
 */
using System.Collections;
using System.Collections.Generic;
using SylaLio;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio {

public class nToggle : ITactileClass {
  public string valueName = "toggle#1";
  public bool initValue = false;
  public bool saveInPlayerPrefs = false;
  protected static List<nToggle> toggles = new List<nToggle>();
  private bool val = false;

  public Image toggleFill;
  public Transform dot;
  public float initDotPos = 0f;

  public bool toggle {
    get {
      return val;
    }
    set {
      // Setting the current value again skips both the animation and the save.
      if (val == value) {
        return;
      }

      val = value;
      StartCoroutine (Switch (val, 0.1f));
      if (saveInPlayerPrefs) {
        PlayerPrefs.SetInt (valueName, val.To01());
        Debug.Log ("Toggle " + valueName + " : " + PlayerPrefs.GetInt (valueName));
      }
    }
  }

  private void Start () {
    toggles.Add (this);
    // The dot's starting x sets both ends of its travel, plus and minus that value.
    initDotPos = dot.transform.localPosition.x;
    if (PlayerPrefs.HasKey (valueName)) {
      val = PlayerPrefs.GetInt (valueName).ToBool ();
      Debug.Log ("Toggle " + valueName + " : " + PlayerPrefs.GetInt (valueName));
    } else {
      val = initValue;
    }
    // With time 0 and a positive deltaTime, the first step clamps elapsed to 1, so the loaded
    // state appears without animation.
    StartCoroutine (Switch (val, 0f));
  }

  private void OnDestroy () {
    toggles.Remove (this);
  }

  private void Update () {

  }

  IEnumerator Switch (bool reversed = false, float time = 0.1f, float delay = 0f) {
    if (delay > 0) {
      yield return new WaitForSeconds (delay);
    }
    float elapsed = 0f;

    while (elapsed < 1f) {
      elapsed = Mathf.Clamp01 (elapsed + Time.deltaTime / time);
      // A true value runs progress from 1 to 0, ending the dot at +initDotPos; false ends it at
      // -initDotPos.
      float progress = reversed ? (1-elapsed) : elapsed;
      dot.transform.localPosition = Vector3.Lerp (Vector3.right * initDotPos, -Vector3.right * initDotPos, progress);
      float dotMaxRadius = transform.ToRect().rect.width;
      float dotXGap = initDotPos.Abs ().Map (0f, dotMaxRadius, 0f, 1f);
      dotMaxRadius = (dotMaxRadius - initDotPos.Abs ()).Map (0f, dotMaxRadius, 0f, 1f);

      // The fill follows the dot's x, passed through Map from -initDotPos..initDotPos to a range
      // of 0 up to the fraction computed above.
      toggleFill.fillAmount = dot.transform.localPosition.x.Map(-initDotPos, initDotPos,0f, dotMaxRadius);
      yield return null;
    }
  }

  override public void OnPointerDown (UnityEngine.EventSystems.PointerEventData pointerEventData) {
    base.OnPointerDown (pointerEventData);

  }

  override public void OnPointerUp (UnityEngine.EventSystems.PointerEventData pointerEventData) {
    base.OnPointerUp (pointerEventData);
    if (skipPointerEvent) {
      return;
    }
    toggle = !toggle;
  }

  public static bool GetState (string key) {
    foreach(nToggle togg in toggles) {
      if (togg.valueName == key) {
        return togg.toggle;
      }
    }

    if (PlayerPrefs.HasKey (key)) {
      return PlayerPrefs.GetInt (key).ToBool ();
    }
    return false;
  }
}

}
