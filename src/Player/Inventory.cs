/*
 * Tracks whether the player holds money as a single flag, not a count. Touching a Money-tagged
 * trigger destroys it, sets the flag, plays the collect sound and raises OnGetMoney. SpendMoney
 * clears the flag, plays the spend sound and raises OnSpendMoney whether or not money was held.
 */
using System;
using Assets.Scripts.App.Util;
using UnityEngine;

namespace App.Player {
    public class Inventory : MonoBehaviour {

        public event Action OnGetMoney;
        public event Action OnSpendMoney;

        private CommonAudio commonAudio;

        public bool HasMoney {
            get;
            private set;
        }

        public void SpendMoney() {
            HasMoney = false;
            commonAudio.Play(commonAudio.spendMoneyClip);

            if (OnSpendMoney != null) {
                OnSpendMoney();
            }
        }

        private void Awake() {
            commonAudio = ServiceLocator.Get<CommonAudio>();
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.CompareTag("Money")) {
                HasMoney = true;
                Destroy(collision.gameObject);

                commonAudio.Play(commonAudio.collectMoneyClip);

                if (OnGetMoney != null) {
                    OnGetMoney();
                }
            }
        }
    }
}
