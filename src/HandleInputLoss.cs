/*
 * Keeps a UI element selected for keyboard and gamepad navigation, and switches the cursor lock
 * between navigation and mouse use. Each LateUpdate records the current selection; if the
 * selection turns inactive or is lost, it selects the last recorded one, else the first active
 * entry of defaultObjects, else the EventSystem's first selected object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace SylaLio
{
public class HandleInputLoss : MonoBehaviour
{
  public GameObject lastGo;
  public List<GameObject> defaultObjects;
  Vector3 mousePos;
  void Start()
  {
    mousePos = Input.mousePosition;
    lastGo = EventSystem.current.firstSelectedGameObject;
  }
  void LateUpdate()
  {
    // A vertical axis beyond 0.25 counts as navigation and locks the cursor; a mouse click,
    // Escape, Return or any mouse movement since the previous frame unlocks it.
    if (Mathf.Abs(Input.GetAxisRaw("Vertical")) > 0.25f)
      Cursor.lockState = CursorLockMode.Locked;
    else
    if (Input.GetMouseButtonDown(0) ||
      Input.GetMouseButtonDown(1) ||
      Input.GetKeyDown(KeyCode.Escape) ||
      Input.GetKeyDown(KeyCode.Return) ||
      mousePos != Input.mousePosition
      )
      Cursor.lockState = CursorLockMode.None;
    mousePos = Input.mousePosition;

    if (EventSystem.current.currentSelectedGameObject)
    {
      if (!EventSystem.current.currentSelectedGameObject.activeInHierarchy)
      {
        foreach (GameObject g in defaultObjects)
          if (g.activeInHierarchy)
          {
            EventSystem.current.SetSelectedGameObject(g);
            return;
          }
      }
      lastGo = EventSystem.current.currentSelectedGameObject;
    }
    else
    if (lastGo != null)
    {
      if (lastGo.activeInHierarchy)
        EventSystem.current.SetSelectedGameObject(lastGo);
      else
        foreach (GameObject g in defaultObjects)
          if (g.activeInHierarchy)
          {
            EventSystem.current.SetSelectedGameObject(g);
            return;
          }
    }
    else EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
  }
}
}
