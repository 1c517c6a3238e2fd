/*
 * Reports whether a Player-tagged collider touched this trigger during the last physics step, and
 * raises OnEnter with its transform when one enters. Both the enter and stay callbacks mark a
 * TriggerMonitor, and FixedUpdate latches those marks into Triggered.
 */
using System;
using App.Util;
using UnityEngine;

namespace App.Enemy {
    public class AttackZone : MonoBehaviour {
        private TriggerMonitor triggerMonitor = new TriggerMonitor();
        public bool Triggered => triggerMonitor.IsTriggered();

        public event Action<Transform> OnEnter;

        private void FixedUpdate() {
            triggerMonitor.FixedUpdate();
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.CompareTag("Player")) {
                // Marking on enter as well counts the first step of contact, which would otherwise
                // wait for a stay callback.
                OnTriggerStay2D(collision);
                OnEnter?.Invoke(collision.transform);
            }
        }

        private void OnTriggerStay2D(Collider2D collision) {
            if (collision.CompareTag("Player")) {
                triggerMonitor.MarkTrigger(collision.transform);
            }
        }
    }
}
