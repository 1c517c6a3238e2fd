/*
 * Bobs the object vertically around its starting local position along a sine wave. speed is in
 * degrees per second, so 10 gives one cycle every 36 s. offset shifts the phase in degrees.
 */
using UnityEngine;

namespace App.Environment {
  public class WaterWaver : MonoBehaviour {
    public float speed = 10f;
    public float amplitude = 0.2f;
    public float offset;

    private float currentAngle;
    private Vector3 zeroPosition;

    private void Awake() {
      zeroPosition = transform.localPosition;
    }

    private void Update() {
      transform.localPosition = zeroPosition + Vector3.up * Mathf.Sin((currentAngle + offset) * Mathf.Deg2Rad) * amplitude;
      currentAngle += Time.deltaTime * speed;
      // Wrapping keeps the angle below 360 so it does not grow without bound.
      if (currentAngle >= 360) {
        currentAngle -= 360;
      }
    }
  }
}
