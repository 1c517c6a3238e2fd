/*
 * Drives a 2D character's rigidbody from horizontal input and jump requests. Move stores the input
 * and applies the jump impulse at once. FixedUpdate then nudges horizontal velocity toward the
 * stored direction each physics step and leaves it untouched when the input is zero. A jump needs
 * the child Grounder to report ground and then paralyzes it briefly. SetOrientation mirrors the
 * sprite by the sign of its x scale and raises OnOrientationChange only on a real change.
 */
using App.InputHandling;
using App.Util.Talking;
using System;
using UnityEngine;

namespace App.Player {
    public class CharacterController2d : MonoBehaviour {

        public delegate void ChangeOrientationEventHandler(bool right);
        public event Action OnJump;
        public event ChangeOrientationEventHandler OnOrientationChange;

        public AudioClip jumpClip;
        public TalkerItem jumpTalk;

        public float jumpForce = 5f;
        public float maxMoveVelocity = 5f;
        public float velocityChangeSpeed = 5f;
        [Space]
        public bool initRight;
        public bool handleOrientation;
        public Transform spriteTransform;
        public bool spriteIsRight;

        private Rigidbody2D _rigidbody;
        private Talker talker;
        private Grounder grounder;
        private float horizontalInput;

        public bool RightOrientation {
            get;
            private set;
        }

        public void Move(float horizontalInput, bool jump = false) {
            this.horizontalInput = horizontalInput;

            // Paralyzing the grounder for 0.2 s after the impulse makes Grounded return false for
            // that time, so a repeated press in that window cannot add a second impulse.
            if (jump && grounder.Grounded()) {
                if (talker != null && jumpTalk != null && !talker.Running()) {
                    talker.Run(jumpTalk);
                }
                if (OnJump != null) {
                    OnJump();
                }
                // Multiplying by mass makes jumpForce a velocity change: with jumpForce 5 the
                // upward speed rises by 5 units/s whatever the body's mass.
                _rigidbody.AddForce(Vector2.up * jumpForce * _rigidbody.mass, ForceMode2D.Impulse);
                grounder.Paralyze(0.2f);
            }
        }

        private void Awake() {
            _rigidbody = this.GetComponentSafe<Rigidbody2D>();
            talker = GetComponent<Talker>();
            grounder = this.GetComponentInChildrenSafe<Grounder>();

            // Sets the sprite to match initRight before the first frame; since RightOrientation
            // starts false, the event fires here only when initRight is true.
            SetOrientation(initRight);
        }

        private void FixedUpdate() {
            var xVelocity = _rigidbody.velocity.x;

            // Example: velocityChangeSpeed 5 and fixedDeltaTime 0.02 add 0.1 per step, clamped to
            // ±maxMoveVelocity. Kinematic bodies, such as one frozen by HitHandler, are not
            // steered but can still turn.
            if (horizontalInput > 0) {
                if (handleOrientation && !RightOrientation)
                    SetOrientation(true);
                if (_rigidbody.bodyType == RigidbodyType2D.Dynamic) {
                    _rigidbody.velocity = new Vector2(
                       Mathf.Clamp(xVelocity + velocityChangeSpeed * Time.fixedDeltaTime, -maxMoveVelocity, maxMoveVelocity),
                       _rigidbody.velocity.y);
                }
            } else if (horizontalInput < 0) {
                if (handleOrientation && RightOrientation)
                    SetOrientation(false);
                if (_rigidbody.bodyType == RigidbodyType2D.Dynamic) {
                    _rigidbody.velocity = new Vector2(
                        Mathf.Clamp(xVelocity - velocityChangeSpeed * Time.fixedDeltaTime, -maxMoveVelocity, maxMoveVelocity),
                        _rigidbody.velocity.y);
                }
            }
        }

        public void SetOrientation(bool right) {
            var changed = RightOrientation != right;
            RightOrientation = right;

            // Abs keeps the scale's magnitude; the sign becomes negative exactly when the
            // requested side differs from the side the art faces (spriteIsRight).
            float scaleX = Mathf.Abs(spriteTransform.localScale.x);
            if (right != spriteIsRight) {
                scaleX *= -1;
            }

            spriteTransform.localScale = new Vector3(scaleX, spriteTransform.localScale.y, spriteTransform.localScale.z);

            if (OnOrientationChange != null && changed) {
                OnOrientationChange(right);
            }
        }
    }
}
