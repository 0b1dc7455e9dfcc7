/*
 * Touch button that InputManager reads under buttonName. It registers on enable and unregisters on
 * disable, resetting its state to up so a disabled button is not left pressed. With array set, the
 * name gets InputManager's player prefix and the player number appended.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace SylaLio
{
public class ITactileButton : ITactileClass {

    [SerializeField,Range(1,4)]int player=1;
    [SerializeField]public string inputButtonName = "Fire";
  public string buttonName
  {
    get
    {
      if (array) return inputButtonName + InputManager.playerPrefixe + player;
      else return inputButtonName;
    }
    set
    {
      inputButtonName = value;
    }
  }
  [SerializeField]bool array;
  public virtual ButtonState state
  {
    get
    {
      return buttonState;
    }
  }
  void OnEnable()
  {
    InputManager.RegisterTactileButton(this);
  }
  protected override void OnDisable()
  {
    buttonState=ButtonState.up;
    base.OnDisable();
    InputManager.RemoveTactileButton(this);
  }
}
}
