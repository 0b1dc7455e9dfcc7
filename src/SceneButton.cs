/*
 * Starts loading a named scene asynchronously when the button is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace SylaLio {
public class SceneButton : ITactileButton {
  public string sceneToGo;
  private bool loading = false;

  override public void OnPointerUp (PointerEventData pointerEventData) {
    base.OnPointerUp (pointerEventData);
    Load();
  }

  public void Load() {
    if (skipPointerEvent) {
      return;
    }
    if (!string.IsNullOrEmpty (sceneToGo) && !loading) {
      // The flag keeps repeated releases from starting a second load.
      loading = true;
      SceneManager.LoadSceneAsync (sceneToGo);
    }
  }
}

}
