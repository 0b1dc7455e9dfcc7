/*
 * Rotates the object about z by an angle taken from its component-wise scaled local position, plus
 * a fixed correction.
 */
using UnityEngine;

namespace SylaLio {
public class JoystickTurn : MonoBehaviour {
  public Vector2 PosAffect;
  public float correctionAngle;

  private void LateUpdate () {
    // Magnitude times the dominant normalized component equals that component: (30, 40) gives 40.
    float angle = (PosAffect * transform.localPosition).magnitude;
    if (Mathf.Abs ((PosAffect * transform.localPosition).normalized.x) > Mathf.Abs ((PosAffect * transform.localPosition).normalized.y)) {
      angle *= (PosAffect * transform.localPosition).normalized.x;
    } else {
      angle *= (PosAffect * transform.localPosition).normalized.y;
    }
    angle += correctionAngle;
    transform.eulerAngles = Vector3.forward * (angle);
  }
}

}
