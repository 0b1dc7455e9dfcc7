/*
 * Base for joystick sources that InputManager sums into named axes. A source is registered only
 * while enabled, and this base reports zero.
 */
using System;
using UnityEngine;

namespace SylaLio {
public class OtherJoystick : MonoBehaviour {
  [Range (1, 4)][SerializeField]
  private int player = 1;
  public string axisName {
    get {
      if (array) {
        // With array set, the player number is appended after playerPrefixe.
        return inputAxisName + InputManager.playerPrefixe + player;
      } else {
        return inputAxisName;
      }
    }
  }

  [SerializeField]
  private string inputAxisName;
  [SerializeField]
  private bool array;

  public virtual Vector2 axisValue {
    get {
      return Vector2.zero;
    }
  }
  private void OnEnable () {
    InputManager.RegisterCustomJoystick (this);
  }

  private void OnDisable () {
    InputManager.RemoveCustomJoystick (this);
  }
}

}
