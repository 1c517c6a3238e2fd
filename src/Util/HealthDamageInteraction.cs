/*
 * Gives visual and physical feedback for the Health component on this object. On damage every
 * sprite in spriteRenderers turns hitColor, and Update restores the original color once the 0.2
 * second hitTimer is done. On death the sprites turn deadColor and, if changePhysicsOnDeath is
 * set, the object moves to layer 18, its rigidbody loses its constraints or one is added, and it
 * may be destroyed after three seconds. ResetStates puts back the color, layer, constraints and
 * velocity captured in Awake, so the object can be reused.
 */
using App.Gui;
using UnityEngine;

namespace App.Util {
    public class HealthDamageInteraction : MonoBehaviour {
        public bool changePhysicsOnDeath = true;
        public Color deadColor = Color.black;
        public Color hitColor = Color.red;
        public SpriteRenderer spriteRenderer;
        public SpriteRenderer[] spriteRenderers;
        public bool destroy = true;
        private Rigidbody2D _rigidbody;
        private Health health;
        /// <summary>
        /// Read from spriteRenderer alone but applied to every entry of spriteRenderers, so all of
        /// them return to that one color.
        /// </summary>
        private Color originalColor;
        private int originalLayer;
        private RigidbodyConstraints2D originalConstraints;

        private DurationTimer hitTimer = new DurationTimer(false);

        public void ResetStates() {
            hitTimer.Stop();
            gameObject.layer = originalLayer;
            // Rotation is reset as well, since a death leaves the rigidbody free to rotate.
            transform.rotation = Quaternion.identity;
            foreach(var spr in spriteRenderers) {
                spr.color = originalColor;
            }

            if(_rigidbody != null) {
                _rigidbody.constraints = originalConstraints;
                _rigidbody.velocity = Vector2.zero;
            } 
        }

        void Awake() {
            _rigidbody = GetComponent<Rigidbody2D>();
            health = this.GetComponentSafe<Health>();
            originalColor = spriteRenderer.color;
            originalLayer = gameObject.layer;
            if(_rigidbody != null)
                originalConstraints = _rigidbody.constraints; 
            // Both handlers are removed again in OnDestroy, so health must still exist at that
            // point.
            health.OnDamage+=OnDamage;
            health.OnDie += OnDie;
        }

        void OnDestroy() {
            health.OnDamage -= OnDamage;
            health.OnDie -= OnDie;
        }

        void Update() {
            if(hitTimer.Done()) {
                hitTimer.Stop();
                foreach(var spr in spriteRenderers) {
                    spr.color = originalColor;
                }
            }
        }

        void OnDamage(float damage, int damageType, GameObject agressor) {
            hitTimer.Run(0.2f);
            foreach(var spr in spriteRenderers) {
                spr.color = hitColor;
            }
        }

        void OnDie() {
            // Stopped first so a pending hit flash does not end by restoring the original color
            // over deadColor.
            hitTimer.Stop();
            foreach(var spr in spriteRenderers) {
                spr.color = deadColor;
            }

            if(!changePhysicsOnDeath)
                return;

            gameObject.layer = 18;
            if(_rigidbody == null) {
                _rigidbody = GetComponent<Rigidbody2D>();
                if(_rigidbody == null) {
                    // The added body is not kept in _rigidbody.
                    gameObject.AddComponent<Rigidbody2D>();
                }
            } else {
                _rigidbody.constraints = RigidbodyConstraints2D.None;
            }

            if(destroy)
                Destroy(gameObject, 3);
        }

    }
}
