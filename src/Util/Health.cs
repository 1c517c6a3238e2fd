/*
 * Tracks hit points starting from maxHealth, which Awake and ResetHealth restore. ApplyDamage
 * ignores an already dead holder, raises OnDamage with type 0 and no aggressor, and then raises
 * OnDie when health has reached zero or below. Because the dead are ignored, OnDie fires once
 * until a reset.
 */
using System;
using UnityEngine;

namespace App.Util {
    public class Health : MonoBehaviour {
        public delegate void DamageEventHandler(float damage, int damageType, GameObject agressor);
        public event DamageEventHandler OnDamage;
        public event Action OnDie;

        public float maxHealth = 1f;

        public float CurrentHealth {
            get;
            private set;
        }

        public bool KeepAtLeastOne {
            get; set;
        }

        public bool Dead() {
            return CurrentHealth <= 0;
        }

        public void ApplyDamage(float damage) {
            if (Dead()) {
                return;
            }

            // KeepAtLeastOne floors health at 0.01 so the holder can't die: 0.3 minus 0.5 gives
            // 0.01 instead of -0.2.
            CurrentHealth = KeepAtLeastOne ? Mathf.Max(CurrentHealth - damage, 0.01f) : CurrentHealth - damage;

            if (OnDamage != null) {
                OnDamage(damage, 0, null);
            }
            if (Dead() && OnDie != null) {
                OnDie();
            }
        }

        public void ResetHealth() {
            CurrentHealth = maxHealth;
        }

        private void Awake() {
            ResetHealth();
        }
    }
}
