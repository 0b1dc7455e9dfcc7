/*
 * Lets a swipe press the ITactileButton on the same object. Swipes are tracked only while the
 * nearest enclosing FrameMaster has focus, unless executeOutOfFrameMaster is set, and each swipe
 * starts the button's ChangeButtonState coroutine with released and up.
 */
using UnityEngine;
namespace SylaLio
{
[RequireComponent(typeof(ITactileButton))]public class Frame_SlideButton :SwipeEvent
{
  private ITactileButton button;
  public bool executeOutOfFrameMaster;
  public FrameMaster referentFrameMaster;
  private void Awake()
  {
    button = GetComponent<ITactileButton>();
    if (!referentFrameMaster)
    {
      Transform t = transform;
      while (referentFrameMaster == null && t != null)
      {
        referentFrameMaster = t.GetComponent<FrameMaster>();
        t = t.parent;
      }
    }
  }
  protected override void Update()
  {
    if (executeOutOfFrameMaster) base.Update();
    else if (referentFrameMaster.hasFocus) base.Update();
   
  }
  protected override void OnSwipe()
  {
    base.OnSwipe();
    button.StartCoroutine(button.ChangeButtonState(ButtonState.released, ButtonState.up));
  }
}
}
