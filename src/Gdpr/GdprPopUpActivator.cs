/*
 * On the Web platform, shows the consent pop-up at start if the acceptance key has never been
 * stored, whatever its value.
 */
using App.Platforms;
using UnityEngine;

namespace App.Gdpr {
  public class GdprPopUpActivator : MonoBehaviour {

    public PlatformSelector platformSelector;
    public GameObject popUp;

    // Use this for initialization
    void Start() {
      if (platformSelector.platform == PlatformType.Web) {
        if (!PlayerPrefs.HasKey("gdpr-accepted")) {
          popUp.SetActive(true);
        }
      }
    }
  }
}
