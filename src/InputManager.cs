using System;
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio {

/// <summary>
/// One lookup that merges registered joysticks, tactile buttons and Input Manager axes and buttons.
/// </summary>
public class InputManager : Singleton<InputManager> {
  public static string horizontalKey = "_horizontal";
  public static string verticalKey = "_vertical";
  public static string playerPrefixe = "_player";
  public static Dictionary<KeyCode, string> keyBinding = new Dictionary<KeyCode, string> ();

  /// <summary>
  /// Static registries. The Contains checks keep each component listed at most once.
  /// </summary>
  private static List<OtherJoystick> otherJoysticks = new List<OtherJoystick> ();
  private static List<ITactileButton> tactileButtons = new List<ITactileButton> ();

  public static void RegisterCustomJoystick (OtherJoystick joy) {

    if (!otherJoysticks.Contains (joy)) {
      otherJoysticks.Add (joy);
    }
  }

  public static void RemoveCustomJoystick (OtherJoystick joy) {
    if (otherJoysticks.Contains (joy)) {
      otherJoysticks.Remove (joy);
    }
  }

  public static void RegisterTactileButton (ITactileButton button) {
    if (!tactileButtons.Contains (button)) {
      tactileButtons.Add (button);
    }
  }

  public static void RemoveTactileButton (ITactileButton button) {
    if (tactileButtons.Contains (button)) {
      tactileButtons.Remove (button);
    }
  }

  /// <summary>
  /// Return a vector2 axis mainly for binding with other systems
  /// </summary>
  /// <param name="axis"></param>
  /// <returns></returns>
  public static Vector2 GetVector2Axis (string axis, bool clampMagnitude = true) {
    // Sums every joystick with this exact name plus Input Manager axes "<axis>_horizontal" and
    // "<axis>_vertical". Clamping keeps combined sources at length 1: (0.8,0) + (1,0) = (1.8,0)
    // becomes (1,0).
    var axisValue = Vector2.zero;
    foreach (OtherJoystick joy in otherJoysticks) {
      if (joy.axisName == axis)
        axisValue += joy.axisValue;
    }
    if (IsAxisAvailable (axis + horizontalKey)) {
      axisValue += (Input.GetAxisRaw (axis + horizontalKey)) * Vector2.right;
    }
    if (IsAxisAvailable (axis + verticalKey)) {
      axisValue += (Input.GetAxisRaw (axis + verticalKey)) * Vector2.up;
    }
    if(clampMagnitude) axisValue = axisValue.ClampMagnitude01();
    return axisValue;
  }

  /// <summary>
  ///  Return a vector2 axis mainly for binding with other systems
  /// </summary>
  /// <param name="axis"></param>
  /// <param name="player"></param>
  /// <returns></returns>
  public static Vector2 GetVector2Axis (string axis, int player, bool clampMagnitude = true) {
    var axisValue = Vector2.zero;
    foreach (OtherJoystick joy in otherJoysticks) {
      // Joysticks match "<axis>_player<n>", but Input Manager axes match "<axis>_horizontal_<n>".
      // For "move" and player 2, that is "move_player2" and "move_horizontal_2".
      if (joy.axisName == (axis + playerPrefixe + player)) {
        axisValue += joy.axisValue;
      }
    }
    if (IsAxisAvailable (axis + horizontalKey + '_' + player)) {
      axisValue += (Input.GetAxisRaw (axis + horizontalKey + '_' + player)) * Vector2.right;
    }
    if (IsAxisAvailable (axis + verticalKey + '_' + player)) {
      axisValue += (Input.GetAxisRaw (axis + verticalKey + '_' + player)) * Vector2.up;
    }

    if(clampMagnitude) axisValue = axisValue.ClampMagnitude01();
    return axisValue;
  }

  /// <summary>
  /// Return if a button is pressed depending on its state and player number. used mainly for binding with other systems
  /// </summary>
  /// <param name="button"></param>
  /// <param name="player"></param>
  /// <param name="state"></param>
  /// <returns></returns>
  public static bool GetButton (string button, int player, ButtonState state, bool clampMagnitude = true) {
    // The first tactile button with a matching name and state returns true. Otherwise the Input
    // Manager button is read under the plain name, without the player suffix.
    foreach (ITactileButton butt in tactileButtons) {
      if (butt.buttonName == (button + playerPrefixe + player)) {
        if (state == butt.state) {
          return true;
        }
      }
    }
    if (IsButtonAvailable (button)) {
      switch (state) {
        case ButtonState.down:
        return Input.GetButton (button);
        case ButtonState.up:
        return !Input.GetButton (button);
        case ButtonState.pressed:
        return Input.GetButtonDown (button);
        case ButtonState.released:
        return Input.GetButtonUp (button);
      }
    }
    return false;
  }
  /// <summary>
  /// Return if a button is pressed depending on its state. used mainly for binding with other systems
  /// </summary>
  /// <param name="button"></param>
  /// <param name="state"></param>
  /// <returns></returns>
  public static bool GetButton (string button, ButtonState state, bool clampMagnitude = true) {
    foreach (ITactileButton butt in tactileButtons) {
      if (butt.buttonName == (button)) {
        if (state == butt.state) {
          return true;
        }
      }
    }
    if (IsButtonAvailable (button)) {
      switch (state) {
        case ButtonState.down:
        return Input.GetButton (button);
        case ButtonState.up:
        return !Input.GetButton (button);
        case ButtonState.pressed:
        return Input.GetButtonDown (button);
        case ButtonState.released:
        return Input.GetButtonUp (button);
      }
    }
    return false;
  }

  /// <summary>
  /// Return if a button is pressed depending on its state. used mainly for binding with other systems
  /// </summary>
  /// <param name="button"></param>
  /// <param name="state"></param>
  /// <returns></returns>
  public static bool GetButtonState (ref ButtonState state, string button, bool clampMagnitude = true) {
    // The first tactile button with this name supplies its state, even when that state is up. From
    // the Input Manager, the frame of a press or release is checked before held down or up.
    foreach (ITactileButton butt in tactileButtons) {
      if (butt.buttonName == (button)) {
        state = butt.state;
        return true;
      }
    }
    if (IsButtonAvailable (button)) {
      if (Input.GetButtonDown (button)) {
        state = ButtonState.pressed;
        return true;
      } else if (Input.GetButtonUp (button)) {
        state = ButtonState.released;
        return true;
      } else if (Input.GetButton (button)) {
        state = ButtonState.down;
        return true;
      } else if ((!Input.GetButton (button))) {
        state = ButtonState.up;
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Input.GetAxisRaw throws for an axis not defined in the Input Manager. The catch turns that
  /// into false, at the cost of one exception per call.
  /// </summary>
  private static bool IsAxisAvailable (string axisName) {
    try {
      Input.GetAxisRaw (axisName);
      return true;
    } catch (Exception) {
      return false;
    }
  }

  /// <summary>
  /// Same check for buttons, using Input.GetButton.
  /// </summary>
  private static bool IsButtonAvailable (string btnName) {
    try {
      Input.GetButton (btnName);
      return true;
    } catch (Exception) {
      return false;
    }
  }
}

}
