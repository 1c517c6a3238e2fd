/*
 * A projectile that moves at the velocity Fly gives it. On first touching a HitHandler other than
 * its shooter's, it deals damage with HitType.Bullet and destroys itself. Otherwise it is
 * destroyed lifetime seconds after Awake.
 */
using App.Player;
using UnityEngine;

namespace App.Weapon {
    public class Bullet : MonoBehaviour {
        public float damage = 0.25f;
        public float lifetime = 3f;

        private Rigidbody2D _rigidbody;
        private HitHandler shooter;
        private bool hit;
        private DurationTimer lifeTimer = new DurationTimer();

        public void Fly(Vector2 velocity, HitHandler shooter) {
            _rigidbody.velocity = velocity;
            this.shooter = shooter;
        }

        private void Awake() {
            _rigidbody = this.GetComponentSafe<Rigidbody2D>();
            lifeTimer.Run(lifetime);
        }

        private void Update() {
            if (lifeTimer.Done()) {
                Destroy(gameObject);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            var hitHandler = collision.GetComponent<HitHandler>();
            // The hit flag keeps a second overlap in the same step from dealing damage again
            // before Destroy takes effect.
            if (hit || hitHandler == null || hitHandler == shooter) {
                return;
            }

            hit = true;
            // Zero horizontal speed counts as moving right.
            hitHandler.HandleHit(damage, HitType.Bullet, _rigidbody.velocity.x >= 0);
            Destroy(gameObject);
        }
    }
}
