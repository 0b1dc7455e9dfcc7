using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SylaLio {

/// <summary>
/// Base for on-screen controls. It follows one pointer at a time and drives buttonState plus a
/// squeeze or rescale animation on takesBump.
/// </summary>
public class ITactileClass : IInterface, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IDragHandler {
  public Color normalColor = Color.white * 0.9f, highlightColor = Color.white, pressedColor = Color.white * 0.3f;
  public TactileBehaviour ondownbheave;
  public TactileBehaviour onupheave = TactileBehaviour.squeeze;
  [Range(0f, 0.2f)]
  public float effetRatio = 0.05f;

  protected ButtonState buttonState = ButtonState.up;
  /// <summary>
  /// This value means no pointer is held. OnPointerDown takes a new pointer only while it is
  /// stored, and OnPointerUp or OnDisable restores it. Until then, other pointers are ignored.
  /// </summary>
  private int pointerId = 39657;

  [SerializeField]
  private Transform takesBump = null;
  /// <summary>
  /// Every pointer handler sets this. Overrides call base first and then check it, to learn whether
  /// the event came from the tracked pointer.
  /// </summary>
  protected bool skipPointerEvent = false;

  private void Awake () {
    // Without an assigned target, the animation falls back to this transform.
    if (!takesBump) {
      takesBump = transform;
    }
  }

  private void Update () {

  }

  protected virtual void OnDisable () {
    // A disabled control gets no pointer-up, so the held pointer is forgotten.
    pointerId = 39657;
  }

  public virtual void Hide (float time = 0.3f) {
    FadeLink.FadeToRecursive (transform, 0f, time);
    gameObject.EnableRecursive<ITactileClass> (false);
  }

  public virtual void Show (float time = 0.3f) {
    FadeLink.FadeToRecursive (transform, 1f, time);
    gameObject.EnableRecursive<ITactileClass> (true);
  }

  public virtual void ShowAndStartDrag (Vector2 origin, float time = 0.3f) {
    FadeLink.FadeToRecursive (transform, 1f, time);
    gameObject.EnableRecursive<ITactileClass> (true);
  }

  #region PointerOrders

  virtual public void OnPointerDown (PointerEventData pointerEventData) {
    if (pointerId != 39657) {
      skipPointerEvent = true;
      return;
    }
    skipPointerEvent = false;
    pointerId = pointerEventData.pointerId;
    StartCoroutine (ChangeButtonState (ButtonState.pressed, ButtonState.down));
    OnDownAnim ();
  }

  public void OnDownAnim () {
    if (ondownbheave == TactileBehaviour.squeeze) {
      takesBump.BumpSqueezed (-effetRatio);
    } else {
      takesBump.ReScale (Vector3.one - Vector3.one * effetRatio,0.05f,0f);
    }
  }

  virtual public void OnPointerUp (PointerEventData pointerEventData) {
    if (pointerId != pointerEventData.pointerId) {
      skipPointerEvent = true;
      return;
    }
    skipPointerEvent = false;
    pointerId = 39657;
    // Half the rect size, measured around the world position shifted by the rect centre, both
    // scaled by lossyScale into screen units. A release inside goes released then up. A release
    // outside jumps straight to up, so no released state is ever seen.
    Vector2 rect = (new Vector2(((RectTransform)transform).rect.width, ((RectTransform)transform).rect.height )/ 2).mult(transform.lossyScale);
    Vector2 pos = transform.position;
    pos += ((RectTransform)transform).rect.center.mult(transform.lossyScale);
    if(!pointerEventData.position.IsBetween(pos + rect, pos - rect))
    {
      buttonState = ButtonState.up;
    }
    else
    {
      StartCoroutine (ChangeButtonState (ButtonState.released, ButtonState.up));
    }
    OnUpAnim ();
  }

  public void OnUpAnim () {
    if (onupheave == TactileBehaviour.squeeze) {
      takesBump.BumpSqueezed (effetRatio, 0.5f, 0.15f, 0f, EaseFunc.Quard, EaseType.Cloche);
    } else {
      takesBump.ReScale (Vector3.one * 1f,0.05f,0f);
    }
  }

  virtual public void OnDrag (PointerEventData pointerEventData) {
    if (pointerId != pointerEventData.pointerId) {
      skipPointerEvent = true;
      return;
    }
    skipPointerEvent = false;
  }

  public IEnumerator ChangeButtonState (ButtonState state) {
    yield return null;
    buttonState = state;
  }

  /// <summary>
  /// Each state is set at end of frame. Code polling in the next frame's Update sees the
  /// intermediate state for about one frame. Disabling the control ends it, as the coroutine
  /// outlives the disable.
  /// </summary>
  public IEnumerator ChangeButtonState (ButtonState state, ButtonState to) {
    yield return new WaitForEndOfFrame ();
    if (!enabled) yield break;
    buttonState = state;
    yield return new WaitForEndOfFrame ();
    if (!enabled) yield break;
    buttonState = to;
  }

  public void OnPointerEnter (PointerEventData pointerEventData) {

  }

  public void OnPointerExit (PointerEventData pointerEventData) {
  }

  #endregion
}

}
