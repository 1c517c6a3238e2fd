/*
 * When a collider on layer 17 enters this trigger, deactivates that object and then this trigger's
 * own object.
 */
using UnityEngine;

namespace App.Enemy.Kalinak {
    public class HideKalinakTrigger : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.gameObject.layer == 17) {
                collision.gameObject.SetActive(false);
                gameObject.SetActive(false);
            }
        }
    }
}
