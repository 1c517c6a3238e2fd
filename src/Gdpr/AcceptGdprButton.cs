/*
 * While enabled, slows game time almost to a stop; disabling restores normal speed. A click stores
 * the acceptance flag in PlayerPrefs and hides the pop-up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace App.Gdpr {
  public class AcceptGdprButton : MonoBehaviour, IPointerClickHandler {
    public GameObject popUp;

    public void OnPointerClick(PointerEventData eventData) {
      PlayerPrefs.SetInt("gdpr-accepted", 1);
      popUp.SetActive(false);
    }

    private void OnEnable() {
      Time.timeScale = 0.0001f;
    }

    private void OnDisable() {
      Time.timeScale = 1;
    }

  }
}
