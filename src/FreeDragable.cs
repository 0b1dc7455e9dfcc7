using UnityEngine.EventSystems;
using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// Moves the object with the pointer and keeps the offset at which it was grabbed. It can snap
    /// to the parent's centre and stay inside the parent rect.
    /// </summary>
    public class FreeDragable : MoreBehaviour, IPointerDownHandler, IDragHandler
    {

        public uint snapCenter = 100;
        public bool keepInFrame = true;
        public OnVector2Delegate onPositionChanged;

        Vector2 origin; // Vector of initial mouse position
        Vector2 decoil; // Delta between initial mouse position and transform's position

        Vector2 lpos;
        Vector2 delta;

        public void OnPointerDown(PointerEventData p)
        {
            origin = p.position;
            // Without this offset, the pivot would jump to the pointer on the first drag.
            decoil = p.position - (Vector2)transform.position; // Delta
            lpos = origin;
        }

        public void OnDrag(PointerEventData p)
        {
            // Get delta so we can apply it to sibling objects
            delta = p.position - lpos;

            // Apply delta
            transform.position = p.position - decoil; // Ofset
            lpos = p.position;

            // Do this first since it doesn't apply if dragging to end of screen
            if (snapCenter > 0)
            {
                // snapCenter is in local units: with 100, any drop within 100 of the centre lands
                // on it.
                if (transform.localPosition.magnitude < snapCenter)
                {
                    transform.localPosition = Vector3.zero;
                }
            }

            // Apply constrain
            if (keepInFrame)
            {
                // This clamps the pivot, not the edges, so part of the object can stick out. A
                // 1000x600 parent gives limits of ±500 and ±300.
                Vector3 s = transform.parent.ToRect().rect.size / 2;
                transform.localPosition = transform.localPosition.Clamp(-s, s);
            }

            if (onPositionChanged != null)
            {
                onPositionChanged(transform.localPosition);
            }
        }
    }
}
