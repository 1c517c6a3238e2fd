/*
 * Turns the object's Animator on animationDelay seconds after it wakes. The script then disables
 * itself, so Update stops running.
 */
using UnityEngine;

namespace App.Enemy.Kalinak {
  public class MoneyRoll : MonoBehaviour {
    public float animationDelay = 1;

    private DurationTimer startAnimationTimer = new DurationTimer(false);

    private void Awake() {
      startAnimationTimer.Run(animationDelay);
    }

    private void Update() {
      if (startAnimationTimer.Done()) {
        this.GetComponentSafe<Animator>().enabled = true;
        startAnimationTimer.Stop();
        enabled = false;
      }
    }
  }
}
