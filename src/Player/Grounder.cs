/*
 * Reports ground contact from trigger overlaps. OnTriggerStay2D marks contact, and FixedUpdate
 * copies that mark into the grounded state and clears it. Contact must therefore be reported every
 * physics step to stay grounded. A collider tagged Ship is held as Ship the same way, and Paralyze
 * forces Grounded to false for a given time.
 */
using UnityEngine;

namespace App.Player {
    public class Grounder : MonoBehaviour {

        private bool grounded = true;
        private bool collisionOcurred;

        private Transform ship;
        private bool cacheShip;

        private DurationTimer paralyzeTimer = new DurationTimer();

        public Transform Ship {
            get {
                return ship;
            }
        }

        public bool Grounded() {
            return grounded && !paralyzeTimer.InProgress();
        }

        public void Paralyze(float duration) {
            paralyzeTimer.Run(duration);
        }

        private void Awake() {
            ship = null;
        }

        private void FixedUpdate() {
            // Flags set by the previous step's stay callbacks are consumed here, so grounded drops
            // to false after the first step without an overlap.
            grounded = collisionOcurred;
            collisionOcurred = false;

            if (!cacheShip) {
                ship = null;
            }
            cacheShip = false;
        }

        private void OnTriggerStay2D(Collider2D other) {
            collisionOcurred = true;

            if (other.CompareTag("Ship")) {
                ship = other.transform;
                cacheShip = true;
            }
        }
    }
}
