/*
 * A draggable handle whose value is its angle around the parent's center, as a fraction of a full
 * turn. Setting value puts it on a circle of half the parent's height minus marging, copies the
 * value into an optional fill image and raises onValueChanged.
 */
using UnityEngine.EventSystems;
using UnityEngine;


namespace SylaLio
{
    public class Knot : MoreBehaviour, IDragHandler
    {
        public UnityEngine.UI.Image slider;
        public float marging = 10;
        public float value
        {
            get
            {
                return transform.localPosition.ToAngle(DirectionAxis.z) / 360;
            }
            set
            {
                float f = value;
                transform.localPosition = (f * 360).ToVectorRot() * ((transform.parent.ToRect().rect.height / 2) - marging);
                if (slider)
                    slider.fillAmount = f;
                if (onValueChanged != null)
                {
                    onValueChanged(f);
                }
            }
        }

        [ContextMenu("Resize")]
        void Resize()
        {
            value = value;
            Debug.Log(gameObject.name + " -> " + value);
        }

        public OnFloatDelegate onValueChanged;
        public void OnDrag(PointerEventData p)
        {
            transform.position = p.position;
            // The knot first jumps under the pointer; reassigning value then snaps it back onto
            // the circle at that angle and notifies listeners.
            value = value;
        }
    }
}
