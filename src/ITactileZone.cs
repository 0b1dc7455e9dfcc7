/*
 * Watches a screen region for a new mouse click or touch. On the first one inside, it shows a set
 * of tactile controls, optionally moving them to the input position. The shown flag blocks further
 * shows until the controls are hidden again. That happens only with disableWhenNoTap, once no
 * mouse button or touch is held; without it they stay shown. Start sets their initial faded state
 * instantly, using a time of zero.
 */
using UnityEngine;

namespace SylaLio {
public class ITactileZone : MonoBehaviour {

  public bool startHiden = true;
  public bool setPositionOnEnable = true;
  public int mouseButton;
  public ITactileClass[] toEnable;
  [Tooltip ("Some button / axis may disable themselves")]
  public bool disableWhenNoTap;

  private bool shown = false;

  /// <summary>
  /// Corners are the world position plus or minus half the rect size, scaled by lossyScale. Mouse
  /// and touch positions are compared against them directly.
  /// </summary>
  private Vector2 upLeftCorner {
    get {
      return new Vector2 (-((RectTransform)transform).rect.size.x * transform.lossyScale.x / 2 + ((RectTransform)transform).position.x, ((RectTransform)transform).rect.size.y * transform.lossyScale.y / 2 + ((RectTransform)transform).position.y);
    }
  }
  private Vector2 bottomRightCorner {
    get {
      return new Vector2 (((RectTransform)transform).rect.size.x * transform.lossyScale.x / 2 + ((RectTransform)transform).position.x, -((RectTransform)transform).rect.size.y * transform.lossyScale.y / 2 + ((RectTransform)transform).position.y);
    }
  }

  private void Start () {
    if (startHiden) {
      foreach (var comp in toEnable) {
        comp.Hide (0f);
      }
    } else {
      foreach (var comp in toEnable) {
        comp.Show (0f);
      }
    }
    Debug.Log (upLeftCorner + " -> " + bottomRightCorner);
  }

  private void Update () {
    var foundPos = Vector2.zero;
    bool foundInput = false;

    // The mouse is checked first. When it gives no press inside, every touch that began this frame
    // inside the zone counts, and the last one supplies the position.
    if(Input.GetMouseButtonDown(mouseButton) && ComparePos(Input.mousePosition)) {
      foundInput = true;
      foundPos = Input.mousePosition;
    } else if (Input.touchCount > 0) {
      foreach (var t in Input.touches) {
        if(t.phase == TouchPhase.Began && ComparePos(t.position)) {
          foundInput = true;
          foundPos = t.position;
        }
      }
    }

    // With disableWhenNoTap, shown controls hide once no mouse button or touch is held.
    if(foundInput && !shown) {
      ShowTactileComponents(foundPos);
      shown = true;
    } else if(shown && disableWhenNoTap && !Input.GetMouseButton(mouseButton) && Input.touchCount == 0) {
      HideTactileComponents();
      shown = false;
    }
  }

  private void ShowTactileComponents(Vector2 inputPos) {
    foreach (var component in toEnable) {
      if (setPositionOnEnable) {
        // The input's screen position is written directly as the control's world position.
        component.transform.position = inputPos;
      }
      component.Show();
    }
  }

  private void HideTactileComponents() {
    foreach (var component in toEnable) {
      component.Hide();
    }
  }

  private bool ComparePos(Vector2 c) {
    // The comparisons are strict, so a point exactly on an edge counts as outside.
    if (c.x > upLeftCorner.x && c.x < bottomRightCorner.x && c.y > bottomRightCorner.y && c.y < upLeftCorner.y) {
      return true;
    }
    return false;
  }
}

}
