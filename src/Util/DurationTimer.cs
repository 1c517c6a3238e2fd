/*
 * Measures time elapsed since Run against a target duration, on game time or, when built with
 * useFixedTime, on fixed-step time. Running stays true after the duration passes until Stop is
 * called, so Done keeps answering true. Callers therefore Stop the timer once they act on it.
 */
using UnityEngine;

namespace App {
    public class DurationTimer {
        private readonly bool useFixedTime;
        private bool running;
        private float startTime;
        private float targetDuration;

        public DurationTimer(bool useFixedTime = false) {
            this.useFixedTime = useFixedTime;
        }

        public void Run(float duration) {
            running = true;
            startTime = Now();
            targetDuration = duration;
        }

        public void Stop() {
            running = false;
        }

        public bool Running() {
            return running;
        }

        /// <summary>
        /// InProgress and Done split a running timer at the target: after Run(3) at time 5,
        /// InProgress holds before 8 and Done from 8 on.
        /// </summary>
        public bool InProgress() {
            return running && GetProgressInSeconds() < targetDuration;
        }

        public bool Done() {
            return running && GetProgressInSeconds() >= targetDuration;
        }

        /// <summary>
        /// Moves the start back so the timer reads as just complete: FakeDone(2) at time 10 sets
        /// the start to 8. It leaves running unchanged, so a stopped timer is still not Done.
        /// </summary>
        public void FakeDone(float duration) {
            startTime = Now() - duration;
            targetDuration = duration;
        }

        public float GetProgressInSeconds() {
            return Now() - startTime;
        }

        public float GetStartTime() {
            return startTime;
        }

        public float GetTargetDuration() {
            return targetDuration;
        }

        private float Now() {
            return useFixedTime ? Time.fixedTime : Time.time;
        }
    }
}
