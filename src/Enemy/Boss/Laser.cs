/*
 * Damages whatever the boss laser's trigger touches: objects tagged "Player" take the configurable
 * damage, objects tagged "Cat" take 1.0, and any other tag is ignored.
 */
using UnityEngine;
using App.Player;

namespace App.Enemy.Boss {
    public class Laser : MonoBehaviour {
        public float damage = 0.5f;

        private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.gameObject.CompareTag("Player")) {
                HitHandler hitHandler = collision.gameObject.GetComponentSafe<HitHandler>();
                hitHandler.HandleHit(damage, HitType.Laser);
            } else if (collision.gameObject.CompareTag("Cat")) {
                HitHandler hitHandler = collision.gameObject.GetComponentSafe<HitHandler>();
                hitHandler.HandleHit(1.0f, HitType.Laser);
            }
        }
    }
}
