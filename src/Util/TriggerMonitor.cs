/*
 * Latches trigger contact per physics step. MarkTrigger sets a pending flag, and FixedUpdate moves
 * it into triggered and clears it, so IsTriggered describes the previous step. GetTrigger keeps
 * the last marked transform even after contact ends.
 */
using UnityEngine;

namespace App.Util {
    public class TriggerMonitor {
        private Transform trigger;
        private bool triggered;
        private bool triggerOccurred;

        public void MarkTrigger(Transform trigger) {
            this.trigger = trigger;
            triggerOccurred = true;
        }

        public void FixedUpdate() {
            triggered = triggerOccurred;
            triggerOccurred = false;
        }

        public bool IsTriggered() {
            return triggered;
        }

        public Transform GetTrigger() {
            return trigger;
        }
    }
}
