/*
 * Pins a UI element to a world position. Each LateUpdate, after objects have moved, the point is
 * projected to viewport coordinates. Both anchors are set to that 0–1 point.
 */
using UnityEngine;

namespace App.Gui {
  public class BossHealthBar : MonoBehaviour {
    public Transform healthBarPosition;

    private RectTransform rectTransform;

    private void Awake() {
      rectTransform = this.GetComponentSafe<RectTransform>();
    }

    private void LateUpdate() {
      var viewportPosition = UnityEngine.Camera.main.WorldToViewportPoint(healthBarPosition.position);
      rectTransform.anchorMin = viewportPosition;
      rectTransform.anchorMax = viewportPosition;
    }
  }
}
