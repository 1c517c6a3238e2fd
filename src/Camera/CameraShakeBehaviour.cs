/*
 * Jitters this object's local position by up to shake units on both axes around where it stood at
 * Awake. Unless permanentShake holds it, shake fades by shakeFadeSpeed per second, and the object
 * snaps back to rest once shake is zero.
 */
using UnityEngine;

namespace App.Camera {
    public class CameraShakeBehaviour : MonoBehaviour {
        public float shake;
        public float shakeFadeSpeed = 1f;
        public bool permanentShake;

        private Vector3 restPosition;

        private void Awake() {
            restPosition = transform.localPosition;
        }

        private void Update() {
            if (shake > 0) {
                transform.localPosition = restPosition + new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake));
                if (!permanentShake) {
                    // With shake 0.5 and fade speed 1, the shaking lasts half a second; Max stops
                    // at zero so the else branch can restore the rest position.
                    shake = Mathf.Max(0, shake - shakeFadeSpeed * Time.deltaTime);
                }
            } else {
                transform.localPosition = restPosition;
            }
        }
    }
}
