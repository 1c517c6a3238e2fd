/*
 * Tracks which 2D collider is inside this trigger through a TriggerMonitor that is marked on every
 * enter and stay callback and advanced on each physics step.
 */
using App.Gui;
using System;
using UnityEngine;

namespace App.Util {
    public class StayableAttackZone : MonoBehaviour {
        private TriggerMonitor triggerMonitor = new TriggerMonitor();
        public bool Triggered => triggerMonitor.IsTriggered();
        public Transform Target => triggerMonitor.GetTrigger();

        public event Action OnEnter;
        private void FixedUpdate() {
            triggerMonitor.FixedUpdate();
        }

        void OnTriggerEnter2D(Collider2D collision) {
            // Marking first means Target is already set when OnEnter subscribers run.
            OnTriggerStay2D(collision);
            OnEnter?.Invoke();
        }

        void OnTriggerStay2D(Collider2D collision) {
            triggerMonitor.MarkTrigger(collision.transform);
        }
        
    }
}
