/*
 * Switches lists of GameObjects on and off as the referent FrameMaster's focus comes and goes.
 * Show applies the on-come lists and Hide the on-exit lists, while Start, OnEnable and OnDisable
 * replay whichever matches the current focus.
 */
using UnityEngine;
using System.Collections.Generic;
namespace SylaLio
{
public class GameObjectOnCome : ComeIn
{
  public List<GameObject> DisableOnCome,
    DisableOnExit,
    EnableOnCome,
    EnableOnExit;

  public override void Start()
  {
    base.Start();
    if (referentFrameMaster && referentFrameMaster.hasFocus) Show();
    else if(referentFrameMaster)Hide();
  }
  public override void OnDisable()
  {
    if (referentFrameMaster && referentFrameMaster.hasFocus) Hide();
  }
  public override void OnEnable()
  {
    if (referentFrameMaster && referentFrameMaster.hasFocus) Show();
  }
  public override void Hide()
  {
    foreach (GameObject g in DisableOnExit) if (g != null) g.SetActive(false);
    foreach (GameObject g in EnableOnExit) if (g != null) g.SetActive(true);
  }
  public override void Show()
  {
    // Unlike Hide, Show does nothing while this component is disabled or its object is inactive in
    // the hierarchy.
    if (!enabled || !gameObject.activeInHierarchy) return;
    foreach (GameObject g in DisableOnCome) if (g != null) g.SetActive(false);
    foreach (GameObject g in EnableOnCome) if (g != null) g.SetActive(true);
  }
  public void ToggleGameObject()
  {
    ToggleGameObject(gameObject);
  }
  public void ToggleGameObject(GameObject go)
  {
    go.SetActive(!go.activeInHierarchy);
  }
  public void SetActiveReverse(bool active)
  {
    gameObject.SetActive(!active);
  }
}
}
