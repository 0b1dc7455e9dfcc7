/*
 * Singleton popup centred on screen that either waits for a two-way answer (Ask) or shows a busy
 * state with a cancel button (Show). Each entry stops any pending wait, slides in, sets which
 * buttons are active and starts a coroutine that polls button states until one is released or Hide
 * clears isOn. Hide slides the popup one screen height below centre and stops the loader.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SylaLio;
using System.Collections.Generic;
using UnityEngine.Events;

namespace SylaLio
{
public class WaitingPOPUP : Singleton<WaitingPOPUP>
{
  public LoadingAnim loader;
  public Text label, stateInf, option1Label, option2Label;
  public ITactileButton cancel, validate, refuse;
  /// <summary>
  /// Shared by both waits; clearing it through Hide ends whichever coroutine is pending.
  /// </summary>
  static bool isOn;

  public void Start()
  {
    transform.position = new Vector2(Screen.width / 2, Screen.height / 2) - Vector2.up * Screen.height;
  }
  public static void ChangeText(string message = null, string infos = null)
  {
    if (message != null) Instance.label.text = message;
    if (infos != null) Instance.stateInf.text = infos;
  }
  public static void Ask(string message, string option1, string option2, System.Action<bool> onChoose, bool loading = false)
  {
    Instance.StopAllCoroutines();
    Instance.transform.MoveTo(new Vector2(Screen.width / 2, Screen.height / 2), 0.3f, 0);
    Instance.loader.animate = loading;
    ChangeText(message, string.Empty);
    Instance.cancel.gameObject.SetActive(false);
    Instance.validate.gameObject.SetActive(true);
    Instance.refuse.gameObject.SetActive(true);
    Instance.option1Label.text = option1;
    Instance.option2Label.text = option2;
    isOn = true;
    Instance.AwaitAnswer(onChoose);
  }
  private void AwaitAnswer(System.Action<bool> onChoose)
  {
    StartCoroutine(Await(onChoose));
  }
  private bool choiceMade(ref bool result)
  {
    // Validate is checked first, so if both buttons read released in the same frame, the answer is
    // true.
    if (validate.state == ButtonState.released)
    {
      result = true;
      return true;
    }
    else
    if (refuse.state == ButtonState.released)
    {
      result = false;
      return true;
    }
    else
      return false;
  }
  private IEnumerator Await(System.Action<bool> onChoose) {
  bool choice=false;
    // If Hide clears isOn before any choice, the wait ends with choice still false, so onChoose
    // receives false, the same as a refusal.
    yield return new WaitUntil(()=> { return choiceMade(ref choice) || !isOn;  });
    Debug.Log("Anwser : "+choice+", or : "+isOn);
    // Hidden first, so a follow-up question asked from the callback stays up.
    Hide();
    if (onChoose != null) onChoose(choice);
  }
  public static void Show(string message, System.Action onCancel)
  {
    Instance.StopAllCoroutines();
    Instance.transform.MoveTo(new Vector2(Screen.width / 2, Screen.height / 2), 0.3f, 0);
    ChangeText(message, string.Empty);
    Instance.loader.animate = true;
    Instance.validate.gameObject.SetActive(false);
    Instance.refuse.gameObject.SetActive(false);
    Instance.cancel.gameObject.SetActive(true);
    isOn = true;
    Instance.AwaitCancel(onCancel);
  }
  private void AwaitCancel(System.Action onCancel)
  {
    StartCoroutine(AwaitC(onCancel));
  }
  private IEnumerator AwaitC(System.Action onCancel)
  {
    yield return new WaitUntil(() => { return cancel.state == ButtonState.released || !isOn; });
    // Read before Hide clears isOn: true means the cancel button ended the wait; false means
    // something else hid the popup, and then onCancel is skipped.
    bool cancelled = isOn;
    Hide();
    if (cancelled && onCancel != null) onCancel();
  }
  public static void Hide()
  {
    Instance.transform.MoveTo(new Vector2(Screen.width / 2, Screen.height / 2) - Vector2.up * Screen.height, 0.3f, 0);
    Instance.loader.animate = false;
    isOn = false;
  }
  public void Come()
  {
  }
}
}
