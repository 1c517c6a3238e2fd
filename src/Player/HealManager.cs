/*
 * Heals the player on touching a HealBox trigger. The box object is destroyed, the heal GUI shown,
 * Health reset and the heal talker item run. Health, PlayerController and Talker must all be
 * present on this object, since each is fetched with GetComponentSafe.
 */
using App.Util;
using App.Util.Talking;
using UnityEngine;
using UnityEngine.UI;

namespace App.Player {
    public class HealManager : MonoBehaviour {

        public AudioClip healClip;
        public TalkerItem healTalkerItem;
        public GameObject healGui;
        public GameObject healFullGui;
        public Text lifeCountText;

        private Health health;
        private PlayerController playerController;
        private Talker talker;

        private void Awake() {
            health = this.GetComponentSafe<Health>();
            playerController = this.GetComponentSafe<PlayerController>();
            talker = this.GetComponentSafe<Talker>();
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.CompareTag("HealBox")) {
                Destroy(collision.gameObject);
                healGui.SetActive(true);
                health.ResetHealth();
                talker.Run(healTalkerItem);
            }
        }
    }
}
