/*
 * Grows the object's scale toward one at growSpeed units per second, then disables itself once the
 * x scale reaches exactly one.
 */
using UnityEngine;

namespace App.Enemy {
    public class CatGrower : MonoBehaviour {
        public float growSpeed = 0.4f;

        private void Update()
        {
            if (transform.localScale.x == 1) {
                enabled = false;
                return;
            }

            transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, Time.deltaTime * growSpeed);
        }
    }
}
