/*
 * Hides its own object hideDelay seconds after each enable. The timer restarts on every enable.
 */
using UnityEngine;

namespace App.Gui {
  public class CheckpointText : MonoBehaviour {
    public float hideDelay = 3f;

    private DurationTimer hideTimer = new DurationTimer(false);

    private void OnEnable() {
      hideTimer.Run(hideDelay);
    }

    private void Update() {
      if (hideTimer.Done()) {
        gameObject.SetActive(false);
        return;
      }
    }
  }
}
