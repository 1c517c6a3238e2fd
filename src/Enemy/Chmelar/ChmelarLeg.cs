/*
 * Swings the object's local z rotation back and forth between minAngle and maxAngle at speed
 * degrees per second. The speed is scaled by a static multiplier that all legs share and that each
 * Awake resets to 1.
 */
using UnityEngine;
using UnityEngine.U2D;

namespace App.Enemy.Chmelar {
    public class ChmelarLeg : MonoBehaviour {
        public static float speedMultiplier = 1;

        public bool goingUp;

        public float minAngle = 160;
        public float maxAngle = 200;

        public float speed = 1;

        private void Awake() {
            ChmelarLeg.speedMultiplier = 1;
        }

        private void Update() {
            // Unity reports Euler angles in the range 0–360, so a range such as the default
            // 160–200 stays clear of the wrap at zero.
            var euler = transform.localRotation.eulerAngles;
            var prevAngle = euler.z;
            float nextAngle;

            if (goingUp) {
                nextAngle = Mathf.Clamp(prevAngle + Time.deltaTime * speed * speedMultiplier, minAngle, maxAngle);
                if (nextAngle >= maxAngle) goingUp = false;
            } else {
                nextAngle = Mathf.Clamp(prevAngle - Time.deltaTime * speed * speedMultiplier, minAngle, maxAngle);
                if (nextAngle <= minAngle) goingUp = true;
            }

            transform.localRotation = Quaternion.Euler(euler.x, euler.y, nextAngle);
        }
    }
}
