/*
 * While the shared static flag is set, every shaker jitters its local position each frame within
 * ±shakeAmplitude horizontally and 70% of that vertically, with z set to zero. Each Awake clears
 * the flag.
 */
using UnityEngine;

namespace App.Enemy.Chmelar {
    public class ChmelarShaker : MonoBehaviour {
        public static bool shaking;

        public float shakeAmplitude = 0.1f;

        private void Awake() {
            ChmelarShaker.shaking = false;
        }

        private void Update() {
            if (ChmelarShaker.shaking) {
                transform.localPosition = new Vector3(Random.Range(-shakeAmplitude, shakeAmplitude), Random.Range(-shakeAmplitude, shakeAmplitude) * 0.7f);
            }
        }
    }
}
