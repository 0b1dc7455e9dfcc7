/*
 * A click calls Frame_ReturnBT.GoToLast only while the nearest FrameMaster on this object or its
 * parents is the current one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace SylaLio
{
public class Frame_ReturnBTClickable :MonoBehaviour, IPointerClickHandler
{
  public  FrameMaster referent;
  private void Awake()
  {
    Transform t = transform;
    while (referent == null && t!=null)
    {
      referent = t.GetComponent<FrameMaster>();
     t = t.parent;
    }
  }
  public void OnPointerClick(PointerEventData pointerEventData)
  {
    if (FrameMaster.currentFM == referent)  Frame_ReturnBT.GoToLast();
  }
}
}
