/*
 * Moves the eyes between their start position and an offset side position, pausing at each end for
 * a random time; the first pause uses its own duration range. All instances share the static
 * speedMultiplier, which each Awake resets to 1. It scales travel speed and divides every pause,
 * so a multiplier of 2 turns a 1–2 s pause into 0.5–1 s.
 */
using UnityEngine;

namespace App.Enemy.Chmelar {
    public class ChmelarEyes : MonoBehaviour {
        public static float speedMultiplier = 1;

        public Vector3 sidePositionOffset;
        private Vector3 centerPosition;
        private Vector3 sidePosition;
        private DurationTimer stayCenterTimer = new DurationTimer(false);
        private DurationTimer staySideTimer = new DurationTimer(false);
        private bool goingToSide;
        private bool isFast;

        public float speed = 1;
        [Space]
        public float firstMinStayCenterDuration = 1;
        public float firstMaxStayCenterDuration = 2;
        [Space]
        public float minStayCenterDuration = 1;
        public float maxStayCenterDuration = 2;
        [Space]
        public float minStaySideDuration = 1;
        public float maxStaySideDuration = 2;

        private void Awake() {
            ChmelarEyes.speedMultiplier = 1;
            centerPosition = transform.localPosition;
            sidePosition = transform.localPosition + sidePositionOffset;
            stayCenterTimer.Run(Random.Range(firstMinStayCenterDuration, firstMaxStayCenterDuration));
        }

        private void Update() {
            if (stayCenterTimer.Running())
            {
                // The first time the multiplier is seen above 1 during a pause, that pause is
                // restarted with a shortened duration. isFast is never cleared, so this happens
                // only once per instance.
                if (speedMultiplier > 1 && !isFast)
                {
                    isFast = true;
                    stayCenterTimer.Run(Random.Range(minStayCenterDuration, maxStayCenterDuration) / speedMultiplier);
                }

                if (stayCenterTimer.Done())
                {
                    stayCenterTimer.Stop();
                    goingToSide = true;
                }
            } else if (staySideTimer.Running()) {
                if (speedMultiplier > 1 && !isFast)
                {
                    isFast = true;
                    staySideTimer.Run(Random.Range(minStaySideDuration, maxStaySideDuration) / speedMultiplier);
                }

                if (staySideTimer.Done())
                {
                    staySideTimer.Stop();
                    goingToSide = false;
                }
            } else if (goingToSide)
            {
                // The travel branches run only when neither pause timer is running. MoveTowards
                // lands exactly on the target, so the equality check below ends the move and
                // starts the next pause.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, sidePosition, speed * Time.deltaTime * speedMultiplier);

                if (transform.localPosition == sidePosition)
                {
                    staySideTimer.Run(Random.Range(minStaySideDuration, maxStaySideDuration) / speedMultiplier);
                }
            } else if (!goingToSide)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, centerPosition, speed * Time.deltaTime * speedMultiplier);

                if (transform.localPosition == centerPosition)
                {
                    stayCenterTimer.Run(Random.Range(minStayCenterDuration, maxStayCenterDuration) / speedMultiplier);
                }
            }
        }
    }
}
