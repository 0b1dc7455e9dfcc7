/*
 * Selects toSelect in the current EventSystem when focus arrives through Show, and also on every
 * enable when useOnEnable is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace SylaLio
{
public class SelectUIOnCome : ComeIn {

  public GameObject toSelect;
  public bool useOnEnable = true;
  public override void Show()
  {
    EventSystem.current.SetSelectedGameObject(toSelect);
  }
  public override void OnEnable()
  {
    base.OnEnable();
    if (useOnEnable)
      EventSystem.current.SetSelectedGameObject(toSelect);
  }
}
}
