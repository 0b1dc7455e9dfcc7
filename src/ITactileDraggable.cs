/*
 * Turns a pressable UI element into a draggable pad. A pointer down records where the pad sits,
 * each drag moves it by the pointer's travel, and a release can send it back. Axis locks,
 * inversion and two sensitivity factors shape that travel, and a radius around the start position
 * can cap it. With fitInParent, LateUpdate derives that radius from the parent rect each frame, so
 * OnDrag always reads a current value. Every pointer handler first runs the base one and stops
 * when that flags the event as coming from another pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SylaLio {
public class ITactileDraggable : ITactileClass, IDropHandler {

  public Color draggingColor = Color.white * 0.7f;
  public float dragThreshol = 0.1f;
  public float returnTime = 0.05f;
  public float sensivity = 1f;
  public bool useOriginDragAsDecoil = true;

  public float maxDistance = 0f;

  protected Vector2 startOrigin;
  protected Vector2 origin, dragOrigin;

  public bool returnToOrigin = true;
  public bool fitInParent = false;
  public bool invert = false;
  public bool lockX = false;
  public bool lockY = false;
  [Range (0f, 1f)]
  public float startPosLocked = 0.5f;
  [Tooltip ("AxisName to use")]
  public string sensivityLookUp = "sensivity";

  /// <summary>
  /// Local position with locked axes zeroed, so a locked pad reads as centred on that axis.
  /// </summary>
  public Vector2 localPos
  {
    get
    {
      Vector2 v = transform.localPosition;
      if (lockX)
        v.x = 0;
      if (lockY)
        v.y = 0;
      return v;
    }
  }


  /// <summary>
  /// Adds the x and y of the lookup axis. A sum of zero, such as (0.5, -0.5) or no input at all,
  /// gives 1. Any other sum goes through Map with the ranges -1..1 and 0.5..2.5.
  /// </summary>
  private float mainSensivity
  {
    get {
      Vector2 lookupsensivityvector = InputManager.GetVector2Axis(sensivityLookUp);
      float sens = (lookupsensivityvector.x + lookupsensivityvector.y);
      if(sens == 0f)
      {
        return 1f;
      }
      sens = sens.Map(-1,1,0.5f,2.5f);
      return sens;
    }
  }

  private void Start () {
    origin = transform.localPosition;
    startOrigin = origin;
    if (!returnToOrigin) {
      LateUpdate ();
      if(lockX) {
        // startPosLocked 0.5 gives no offset. A value of 0.75 gives a factor of 0.5, which moves a
        // lockX pad down by half maxDistance.
        transform.localPosition += -(Vector3)(((startPosLocked - 0.5f) * 2f) * Vector2.up * maxDistance);
      }
      if(lockY) {
        transform.localPosition += (Vector3)(((startPosLocked - 0.5f) * 2f) * Vector2.right * maxDistance);
      }
    }
  }

  private void LateUpdate () {
    if (fitInParent) {
      // Takes half of the parent's longer side, then replaces it with half the height under lockX
      // or half the width under lockY; lockY wins when both are set. Example: a 200 by 100 parent
      // gives 100, or 50 with lockX.
      if (((RectTransform)transform.parent).rect.width < ((RectTransform)transform.parent).rect.height) {
        maxDistance = ((RectTransform)transform.parent).rect.height / 2;
      } else {
        maxDistance = ((RectTransform)transform.parent).rect.width / 2;
      }
      if (lockX) {
        maxDistance = ((RectTransform)transform.parent).rect.height / 2f;
      }
      if (lockY) {
        maxDistance = ((RectTransform)transform.parent).rect.width / 2f;
      }
    }
  }

  public void OnDrop (PointerEventData data) {
    Debug.Log (("Dropped object was: " + data.pointerDrag).red () + '|' + (data.hovered.Count > 1 ? data.hovered[1] : null) + '|');
  }


  override public void OnPointerDown (PointerEventData data) {
    base.OnPointerDown (data);
    if (skipPointerEvent) {
      return;
    }
    // Drags are measured from where the pad is now, not from startOrigin.
    origin = transform.localPosition;
    if (useOriginDragAsDecoil) {
      dragOrigin = data.position;
    } else {
      // Without the decoil option, the pad's world position serves as the drag origin. The
      // immediate OnDrag then moves the pad by the pointer's offset from it.
      dragOrigin = transform.position;
      OnDrag (data);
    }
  }

  override public void OnDrag (PointerEventData data) {
    base.OnDrag (data);
    if (skipPointerEvent) {
      return;
    }
    Vector2 pos = Vector2.zero;
    // A locked axis keeps the drag origin's value, so its delta is already zero before the
    // explicit zeroing below.
    Vector2 finalData = dragOrigin;
    if (!lockX) {
      finalData.x = data.position.x;
    }
    if (!lockY) {
      finalData.y = data.position.y;
    }
    pos = finalData - dragOrigin;

    if (lockX) {
      pos.x = 0;
    }
    if (lockY) {
      pos.y = 0;
    }

    pos = pos * sensivity * mainSensivity;

    if (invert) {
      pos = -pos;
    }

    if (fitInParent || maxDistance > 0f) {
      // Past maxDistance from startOrigin, the pad sits exactly maxDistance away, in the direction
      // of the dragged position.
      if ((startOrigin).Gap (origin + pos).magnitude > maxDistance) {
        // Example: with maxDistance 50 and a target 100 away from startOrigin, the pad lands 50
        // away.
        transform.localPosition = startOrigin + (startOrigin).Gap (origin + pos).normalized * maxDistance;
      } else {
        transform.localPosition = origin + pos;
      }
    } else {
      transform.localPosition = origin + pos;
    }
  }

  public override void OnPointerUp (PointerEventData data) {
    base.OnPointerUp (data);
    if (skipPointerEvent) {
      return;
    }
    // The pad eases back over returnTime to origin, the position held at pointer down, not to
    // startOrigin.
    if (returnToOrigin) {
      transform.MoveToLocal (origin, returnTime);
    }
  }
}

}
