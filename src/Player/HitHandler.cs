/*
 * Receives hits on an object with Health. Hits are ignored while PreventHit is set or an immunity
 * period runs. A hit with a freeze duration is held: the body goes kinematic and the animator
 * pauses until Update applies the stored damage and a tornado throw, or StornoFrozenHit cancels it
 * without damage. Any other hit applies damage, throws the body at once and plays a random talker
 * line. Every throw except a bullet's paralyzes motion for 0.6 s, which MotionParalyzed reports to
 * callers.
 */
using System;
using App.Animations;
using App.Util;
using App.Util.Talking;
using UnityEngine;

namespace App.Player {
    public class HitHandler : MonoBehaviour {

        public SpriteAnimator spriteAnimator;
        public AudioClip[] hitClips;
        public TalkerItem[] hitTalkerItems;

        public float throwSpeed = 10f;
        [Space]
        public Vector2 kickThrowVelocity;
        public Vector2 tornadoThrowVelocity;
        public Vector2 bulletThrowVelocity;
        public Vector2 laserThrowVelocity;
        public Vector2 kiskaTableThrowVelocity;
        public Vector2 sulikPunchVelocity;

        public bool addRigidbody;

        private Rigidbody2D _rigidbody;
        private Health health;
        private Talker talker;

        private DurationTimer freezeTimer = new DurationTimer();
        private DurationTimer moveParalyzeTimer = new DurationTimer();
        private DurationTimer immunityTimer = new DurationTimer();

        private Vector2 throwDirection;
        private float damage;
        private float lastAttackId;

        public bool MotionParalyzed {
            get {
                return moveParalyzeTimer.InProgress() || freezeTimer.InProgress();
            }
        }

        public bool PreventHit {
            get; set;
        }

        public bool HandleHit(float damage, HitType hitType, bool rightDirection = true, float attackId = 0, float freezeDuration = 0, Vector2 throwDirection = new Vector2()) {
            // A false return lets callers such as FightController skip their strike effects for
            // hits that had no effect.
            if (PreventHit || immunityTimer.InProgress()) {
                return false;
            }

            // Only the latest damage and direction are kept, so a second frozen hit before the
            // first ends overwrites them and restarts the freeze; the attack id is not checked on
            // this path.
            if (freezeDuration > 0) {
                freezeTimer.Run(freezeDuration);
                this.throwDirection = throwDirection;
                this.damage = damage;
                if (_rigidbody != null) {
                    _rigidbody.bodyType = RigidbodyType2D.Kinematic;
                }

                if (spriteAnimator != null) {
                    spriteAnimator.Pause();
                }
            } else {
                // An id of 0 is never deduplicated. A nonzero id equal to the last one is
                // rejected, so a punch tagged by its start time damages once however many frames
                // it overlaps. Only one id is remembered, so ids A, B, A all land.
                if (attackId > 0) {
                    if (lastAttackId == attackId) {
                        return false;
                    }
                    lastAttackId = attackId;
                }

                health.ApplyDamage(damage);

                // Restores Dynamic in case an earlier frozen hit left the body kinematic, so the
                // throw velocity takes effect.
                if (_rigidbody != null) {
                    _rigidbody.bodyType = RigidbodyType2D.Dynamic;
                }

                Throw(hitType, rightDirection, throwDirection);

                if (talker != null) {
                    if (hitTalkerItems.Length > 0) {
                        talker.Run(hitTalkerItems[UnityEngine.Random.Range(0, hitTalkerItems.Length)]);
                    } else {
                        talker.Stop();
                    }
                }
            }

            return true;
        }

        public void StornoFrozenHit() {
            if (freezeTimer.Running()) {
                freezeTimer.Stop();
                if (spriteAnimator != null) {
                    spriteAnimator.Resume();
                }
                if (_rigidbody != null) {
                    _rigidbody.bodyType = RigidbodyType2D.Dynamic;
                }
            }
        }

        public void SetImmunity(float duration) {
            immunityTimer.Run(duration);
        }

        private void Awake() {
            _rigidbody = GetComponent<Rigidbody2D>();
            health = this.GetComponentSafe<Health>();
            talker = GetComponent<Talker>();
        }

        private void Update() {
            // When the freeze elapses the held hit is applied with a tornado throw. Its side comes
            // from the sign of the stored direction's x, and an x of zero counts as left.
            if (freezeTimer.Done()) {
                freezeTimer.Stop();
                if (spriteAnimator != null) {
                    spriteAnimator.Resume();
                }

                if (_rigidbody != null) {
                    _rigidbody.bodyType = RigidbodyType2D.Dynamic;
                }

                health.ApplyDamage(damage);

                Throw(HitType.Tornado, throwDirection.x > 0, throwDirection);

                if (talker != null) {
                    if (hitTalkerItems.Length > 0) {
                        talker.Run(hitTalkerItems[UnityEngine.Random.Range(0, hitTalkerItems.Length)]);
                    } else {
                        talker.Stop();
                    }
                }
            }
        }

        private void Throw(HitType hitType, bool rightDirection, Vector2 throwDirection) {
            // With addRigidbody set, a body is obtained only once the object is dead, reusing an
            // existing Rigidbody2D if one is there.
            if (addRigidbody && _rigidbody == null && health.Dead()) {
                _rigidbody = GetComponent<Rigidbody2D>();
                if (_rigidbody == null) {
                    _rigidbody = gameObject.AddComponent<Rigidbody2D>();
                }
            }

            if (_rigidbody != null) {
                Vector2 throwVelocity = Vector2.zero;
                // A bullet hitting a living target leaves throwVelocity at zero, so the capping
                // below keeps the body's current velocity.
                if (hitType == HitType.Kick) {
                    throwVelocity = kickThrowVelocity;
                } else if (hitType == HitType.Tornado) {
                    throwVelocity = tornadoThrowVelocity;
                } else if (hitType == HitType.KiskaTable) {
                    throwVelocity = kiskaTableThrowVelocity;
                } else if (hitType == HitType.SulikPunch) {
                    throwVelocity = sulikPunchVelocity;
                } else if (hitType == HitType.Bullet) {
                    if (health.Dead()) {
                        throwVelocity = bulletThrowVelocity;
                    }
                } else if (hitType == HitType.Laser) {
                    throwVelocity = laserThrowVelocity;
                }

                // Configured velocities point right; for hits toward the left the x component is
                // mirrored.
                if (!rightDirection) {
                    throwVelocity.x *= -1;
                }

                // Bullet and laser hits add to the current velocity, but each axis is capped at
                // the throw value unless the body was already faster. Example on x with a throw of
                // 4: current 3 gives 7, capped to max(4,3)=4; current 6 stays 6; current −2 gives
                // 2, kept.
                if (hitType == HitType.Bullet || hitType == HitType.Laser) {
                    var finalVelocity = _rigidbody.velocity + throwVelocity;

                    if (throwVelocity.x >= 0) {
                        if (finalVelocity.x > throwVelocity.x) {
                            finalVelocity.x = Mathf.Max(throwVelocity.x, _rigidbody.velocity.x);
                        }
                    } else if (throwVelocity.x < 0) {
                        if (finalVelocity.x < throwVelocity.x) {
                            finalVelocity.x = Mathf.Min(throwVelocity.x, _rigidbody.velocity.x);
                        }
                    }

                    if (throwVelocity.y >= 0) {
                        if (finalVelocity.y > throwVelocity.y) {
                            finalVelocity.y = Mathf.Max(throwVelocity.y, _rigidbody.velocity.y);
                        }
                    } else if (throwVelocity.y < 0) {
                        if (finalVelocity.y < throwVelocity.y) {
                            finalVelocity.y = Mathf.Min(throwVelocity.y, _rigidbody.velocity.y);
                        }
                    }

                    _rigidbody.velocity = finalVelocity;
                } else {
                    // All other hit types replace the velocity outright.
                    _rigidbody.velocity = throwVelocity;
                }
            }

            // Bullets are the one hit type that does not paralyze movement.
            if (hitType != HitType.Bullet) {
                moveParalyzeTimer.Run(0.6f);
            }
        }
    }
}
