/*
 * Slide-up popup with a title, info text and answer buttons. Show clones the masked and accent
 * template ITactileButtons once per question, names and labels each clone with the question text,
 * and wires its Button to the given action and, with autoHide, to Hide. It then fades the clones
 * in and realigns the layout. Frame_ReturnBT checks the static isOn flag to ignore Escape while
 * the popup is up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using SylaLio;

namespace SylaLio
{
public class QuestionPOPUP : Singleton<QuestionPOPUP>
{
  public LoadingAnim loader;
  public GameObject loadGO;
  public Text Title, stateInf;
  public ITactileButton
    accentTacticleButton, maskedTacticleButton;
  public Button
    accentButton, maskedButton;
  public Text
    accentLabel, discretLabel;
  public VerticalSpacing reAligner;
  private List<GameObject> activeButtons = new List<GameObject>();
  public static bool isOn;
  private RectTransform rt;

  private const float appearTime = 0.15f;
  private const float fadeTime = 0.1f;


  public void Start()
  {
    rt = transform.ToRect();
    // Parks the popup its own height plus 128 units below its anchor; the templates stay inactive,
    // and only their clones are shown.
    transform.localPosition = new Vector2(0, -rt.rect.height - 128);
    accentTacticleButton.gameObject.SetActive(false);
    maskedTacticleButton.gameObject.SetActive(false);
    ScreenManager.onScreenChange += Replace;
  }

  protected override void OnDestroy()
  {
    ScreenManager.onScreenChange -= Replace;
  }

  public static void ChangeText(string Title = null, string infos = null)
  {
    if (Title != null) Instance.Title.text = Title.ToUpper();
    if (infos != null) Instance.stateInf.text = infos;
  }
  public void Show(string message,
    string infos,
    List<KeyValuePair<string, UnityAction>> accentQuestion,
    List<KeyValuePair<string, UnityAction>> discretQuestion,
    bool loading = true, bool autoHide = true
    )
  {
    StopAllCoroutines();isOn = true;
    transform.MoveToLocal(new Vector2(0, 0), 0.3f, 0);
    // A null infos clears the old info text, whereas a null message leaves the previous title in
    // place.
    ChangeText(message, infos ?? string.Empty);
    loadGO.SetActive(loading);
    RemoveButtons();
    if (discretQuestion != null)
      foreach (KeyValuePair<string, UnityAction> s in discretQuestion)
      {
        // inputButtonName and the label are set on the template just before it is duplicated, and
        // discreet answers are created before accent ones.
        maskedTacticleButton.inputButtonName = s.Key;
        discretLabel.text = s.Key;
        GameObject go = maskedTacticleButton.gameObject.Duplicate();
        activeButtons.Add(go);
        go.gameObject.SetActive(true);
        if (s.Value != null) go.GetComponent<Button>().onClick.AddListener(s.Value);
        if (autoHide) go.GetComponent<Button>().onClick.AddListener(Hide);
      }

    if (accentQuestion != null)
      foreach (KeyValuePair<string, UnityAction> s in accentQuestion)
      {
        accentTacticleButton.inputButtonName = s.Key;
        accentLabel.text = s.Key;
        GameObject go = accentTacticleButton.gameObject.Duplicate();
        activeButtons.Add(go);
        go.gameObject.SetActive(true);
        if (s.Value != null) go.GetComponent<Button>().onClick.AddListener(s.Value);
        if (autoHide) go.GetComponent<Button>().onClick.AddListener(Hide);
      }
    FadeInButtons();
    reAligner.Align();
  }
  public static void _Hide()
  {
    Instance.Hide();
  }
  public void Hide()
  {
    isOn = false;
    transform.MoveToLocal(new Vector2(0, -rt.rect.height - 128), 0.3f, 0);
    RemoveButtons();
  }
  public void Replace(Vector2Int nSize)
  {
    // Only a hidden popup is moved back out of view after a screen size change.
    if (isOn) return;
    transform.localPosition = new Vector2(0, -rt.rect.height - 128);
  }
  void FadeInButtons()
  {
    foreach (GameObject go in activeButtons)
    {
      FadeLink.FadeToRecursive(go, 0, 0, 0);
      FadeLink.FadeToRecursive(go, 1, appearTime, fadeTime);
    }
  }
  public void RemoveButtons()
  {
    foreach (GameObject go in activeButtons)
    {
      FadeLink.FadeToRecursive(go, 0, fadeTime, 0);
      Destroy(go, fadeTime);
      // ignoreLayout takes the fading button out of the layout at once, instead of after the
      // fadeTime destroy delay.
      go.AddComponent<LayoutElement>().ignoreLayout = true;
    }
    activeButtons = new List<GameObject>();
  }
}
}
