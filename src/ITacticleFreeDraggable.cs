/*
 * Virtual stick: pressing places Origin and Handle at the pointer and fades their images in,
 * dragging moves Handle away from Origin, and releasing fades them out and can ease Handle back.
 * axisValue divides Handle's local position by maxDistance, giving about -1..1 per axis when
 * maxDistance is positive.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
namespace SylaLio
{
public class ITacticleFreeDraggable : ITactileClass,IDragHandler
{
  public Transform Origin, Handle, SideBar;
  public bool lockX, lockY;
  public float threshold = 10, maxDistance = 200, sensivity = 1;
  public bool distClampMode = true;
  public bool returnToOrigin = true;
  [TooltipAttribute("AxisName to use")] public string sensivityLookUp = "sensivity";

  [Range(0, 1)] public float defaultValue = 0;
  public Vector2 axisValue
  {
    get
    {
      return maxDistance > 0 ? (Vector2)Handle.localPosition / maxDistance : (Vector2)Handle.localPosition;
    }
  }
  bool moving = false;
  private float mainSensivity
  {
    get
    {
      // Sums both components of the axis named by sensivityLookUp; a zero sum yields 1, and any
      // other sum is mapped from -1..1 onto 0.5..3.
      Vector2 sensivities = InputManager.GetVector2Axis(sensivityLookUp);
      float sens = sensivities.x + sensivities.y;
      if (sens == 0) return 1;
      sens = sens.Map(-1, 1, 0.5f, 3);
      return sens;
    }
  }
  void Start()
  {
    if (Origin.GetComponent<Image>()) Origin.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
    if (Handle.GetComponent<Image>()) Handle.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
    if (SideBar.GetComponent<Image>()) SideBar.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
    // Turns defaultValue from 0..1 into -1..1; for example, 0.25 becomes -0.5 and, with
    // maxDistance 200, Handle starts at -99.75 on each unlocked axis.
    defaultValue -= 0.5f;
    defaultValue *= 2;
    Handle.localPosition = new Vector2((lockX ? 0 : defaultValue), (lockY ? 0 : defaultValue)) * (maxDistance-0.5f);
    SideBar.localEulerAngles = Vector3.forward * 90 * lockX.To01();
  }
  public override void OnPointerDown(PointerEventData data)
  {
    base.OnPointerDown(data);
    if (skipPointerEvent) return;
    if (Origin.GetComponent<Image>())Origin.GetComponent<Image>().CrossFadeAlpha(1, 0.15f, true);
    if (Handle.GetComponent<Image>())Handle.GetComponent<Image>().CrossFadeAlpha(1, 0.3f, true);
    if (SideBar.GetComponent<Image>()) SideBar.GetComponent<Image>().CrossFadeAlpha(1, 0.1f, true);
    Origin.position = data.position;
    Handle.position = data.position;
  }
  public override void OnDrag(PointerEventData data)
  {
    base.OnDrag(data);
    if (skipPointerEvent) return;
    Vector2 pos = data.position;
    if (lockX) pos.x = Origin.position.x;
    if (lockY) pos.y = Origin.position.y;
    // Handle follows the pointer only beyond threshold units from Origin; dropping back inside
    // that distance eases a moving Handle to zero over 0.3 s.
    if ((VectorsExtensions.Abs((pos - (Vector2)Origin.position)).magnitude) > threshold)
    {
      moving = true;
      // Scaling the local offset amplifies the drag: 40 units with sensivity 1 and mainSensivity 2
      // becomes 80 before the clamp.
      Handle.position = pos; Handle.localPosition *= sensivity * mainSensivity;
    }
    else if (moving) { moving = false; Handle.MoveToLocal(Vector2.zero, 0.3f, 0); }
    if (maxDistance > 0)
    {
      if (Handle.localPosition.magnitude > maxDistance)
      {
        // With distClampMode off, Origin moves by the overshoot so it trails the pointer: a length
        // of 250 with maxDistance 200 shifts it by 50 units along that direction.
        if (!distClampMode) Origin.position += Handle.localPosition - Handle.localPosition.normalized * (maxDistance);
          Handle.localPosition = Handle.localPosition.normalized * (maxDistance);
      }
    }
  }
  public override void OnPointerUp(PointerEventData data)
  {
    base.OnPointerUp(data);
    if (skipPointerEvent) return;
    if (Origin.GetComponent<Image>()) Origin.GetComponent<Image>().CrossFadeAlpha(0, 0.3f, true);
    if (Handle.GetComponent<Image>()) Handle.GetComponent<Image>().CrossFadeAlpha(0, 0.3f, true);
    if (SideBar.GetComponent<Image>()) SideBar.GetComponent<Image>().CrossFadeAlpha(0, 0.3f, true);
    if (returnToOrigin) Handle.MoveToLocal(Vector2.zero, 0.3f, 0);
  }
}
}
