/*
 * Turns input into player actions and picks the body animation. Update reads input, which is
 * blocked while HitHandler paralyzes motion or the player is dead. It passes movement and jump to
 * CharacterController2d, shots to ShotController and kicks to FightController. FixedUpdate picks
 * the jump, walk or idle sequence unless a punch is running, and the jump, punch and orientation
 * events also switch sequences. Each switch re-places the necktie. The class also decrements lives
 * on death and sets the player's Health.KeepAtLeastOne once the boss dies.
 */
using System;
using App.Animations;
using App.InputHandling;
using App.Util;
using App.Util.Talking;
using App.Weapon;
using UnityEngine;

namespace App.Player {
    public class PlayerController : MonoBehaviour {

        public int lifeCount = 4;
        public Sprite[] idleSequence;
        public Sprite[] walkSequence;
        public Sprite[] kickSequence;
        public Sprite[] jumpSequence;
        public float maxWalkAnimationSpeed = 10f;
        public float walkVelocityTreshold = 0.01f;
        public SpriteAnimator spriteAnimator;

        [Space]
        public SpriteRenderer[] necktieRenderers;
        public Transform necktieParent;
        public Transform leftKickNecktiePosition;
        public Transform rightKickNecktiePosition;
        public HingeJoint2D necktieJoint;
        public Vector2 leftKickAnchor;
        public Vector2 leftKickConnectedAnchor;
        public Vector2 rightKickAnchor;
        public Vector2 rightKickConnectedAnchor;

        public GameObject kickEffect;

        private InputHandler inputHandler;
        private Rigidbody2D _rigidbody;
        private CharacterController2d characterController;
        private ShotController shotController;
        private FightController fightController;
        private Health health;
        private HitHandler hitHandler;

        private Talker talker;
        private Grounder grounder;

        private Health bossHealth;

        private Vector2 defaultAnchor;
        private Vector2 defaultConnectedAnchor;

        private void Awake() {
            inputHandler = ServiceLocator.Get<InputHandler>();
            _rigidbody = this.GetComponentSafe<Rigidbody2D>();
            characterController = this.GetComponentSafe<CharacterController2d>();
            shotController = this.GetComponentSafe<ShotController>();
            fightController = this.GetComponentSafe<FightController>();
            health = this.GetComponentSafe<Health>();
            hitHandler = this.GetComponentSafe<HitHandler>();
            talker = this.GetComponentSafe<Talker>();
            grounder = this.GetComponentInChildrenSafe<Grounder>();

            // A scene object registered as Boss must carry a Health component; its death event is
            // subscribed here and removed in OnDestroy.
            bossHealth = ServiceLocator.GetGameObject("Boss").GetComponentSafe<Health>();

            health.OnDie += OnDie;
            characterController.OnJump += OnJump;
            characterController.OnOrientationChange += OnOrientationChange;
            fightController.OnStartPunch += OnStartPunch;

            bossHealth.OnDie += OnBossDie;

            // The joint's scene anchors are saved as the non-punching defaults that UpdateNecktie
            // restores.
            defaultAnchor = necktieJoint.anchor;
            defaultConnectedAnchor = necktieJoint.connectedAnchor;
        }

        private void OnDestroy() {
            health.OnDie -= OnDie;
            characterController.OnJump -= OnJump;
            characterController.OnOrientationChange -= OnOrientationChange;
            fightController.OnStartPunch -= OnStartPunch;
            bossHealth.OnDie -= OnBossDie;
        }

        private void Update() {
            var forcedIdle = hitHandler.MotionParalyzed || health.Dead();
            // A paralyzed or dead player still gets Move(0, false) each frame; this does not
            // brake, since CharacterController2d leaves x velocity alone at zero input.
            var jump = !forcedIdle && inputHandler.PressedDown(InputCode.Jump);
            var horizontalInput = 0;
            var shot = !forcedIdle && inputHandler.PressedDown(InputCode.Shot);
            var kick = !forcedIdle && inputHandler.PressedDown(InputCode.Kick);

            // When both directions are held, right wins.
            if (!forcedIdle && inputHandler.Pressed(InputCode.Right)) {
                horizontalInput++;
            } else if (!forcedIdle && inputHandler.Pressed(InputCode.Left)) {
                horizontalInput--;
            }

            characterController.Move(horizontalInput, jump);

            if (shot) {
                // Shots always travel horizontally toward the facing side.
                int x = characterController.RightOrientation ? 1 : -1;
                shotController.Shot(new Vector2(x, 0), characterController.RightOrientation);
            }

            if (kick) {
                fightController.Punch();
            }
        }

        private void FixedUpdate() {
            var forcedIdle = hitHandler.MotionParalyzed || health.Dead();

            // A running punch keeps the kick sequence set in OnStartPunch. While forcedIdle, no
            // branch runs, so the current sequence is kept.
            if (fightController.PunchRunning()) {
                return;
            } else if (!forcedIdle && !grounder.Grounded()) {
                // Equals on arrays compares references, so the sequence is only reset when a
                // different array is playing; this avoids restarting it every step.
                if (!spriteAnimator.spriteSequence.Equals(jumpSequence)) {
                    talker.ChangeIndexOffset(0);
                    spriteAnimator.SetSquence(jumpSequence);
                    UpdateNecktie();
                }
            } else if (!forcedIdle) {
                var moveVelocity = _rigidbody.velocity.x;
                // On a ship, the ship's own x velocity is subtracted, so standing still on a
                // moving ship shows idle rather than walk; the ship must have a Rigidbody2D.
                if (grounder.Ship != null) {
                    moveVelocity -= grounder.Ship.GetComponent<Rigidbody2D>().velocity.x;
                }
                moveVelocity = Mathf.Abs(moveVelocity);

                if (moveVelocity > walkVelocityTreshold) {
                    // Example: maxMoveVelocity 5 and a relative speed of 2.5 give Lerp(1, 10, 0.5)
                    // = 5.5 with the default of 10. Lerp clamps the fraction, so faster motion
                    // stays at 10.
                    spriteAnimator.speed = Mathf.Lerp(1f, maxWalkAnimationSpeed,
                                                          moveVelocity / characterController.maxMoveVelocity);

                    if (!spriteAnimator.spriteSequence.Equals(walkSequence)) {
                        talker.ChangeIndexOffset(0);
                        spriteAnimator.SetSquence(walkSequence);
                        UpdateNecktie();
                    }
                } else {
                    if (!spriteAnimator.spriteSequence.Equals(idleSequence)) {
                        talker.ChangeIndexOffset(0);
                        spriteAnimator.SetSquence(idleSequence);
                        UpdateNecktie();
                    }
                }
            }
        }

        void OnJump() {
            // A running punch keeps its kick animation over the jump sequence.
            if (!fightController.PunchRunning()) {
                talker.ChangeIndexOffset(0);
                spriteAnimator.SetSquence(jumpSequence);
                UpdateNecktie();
            }
        }

        private void OnOrientationChange(bool right) {
            UpdateNecktie();
        }

        private void UpdateNecktie() {
            var right = characterController.RightOrientation;
            var punchActive = fightController.PunchRunning();

            int nOrder;
            // While punching, the tie uses the kick anchors with sorting order 2001 facing right
            // and 1999 facing left. Otherwise it uses the saved anchors with 2002 right and 1999
            // left, applied to every necktie renderer.
            if (punchActive) {
                if (right) {
                    necktieJoint.anchor = rightKickAnchor;
                    necktieJoint.connectedAnchor = rightKickConnectedAnchor;
                    nOrder = 2001;
                } else {
                    necktieJoint.anchor = leftKickAnchor;
                    necktieJoint.connectedAnchor = leftKickConnectedAnchor;
                    nOrder = 1999;
                }
            } else {
                necktieJoint.anchor = defaultAnchor;
                necktieJoint.connectedAnchor = defaultConnectedAnchor;
                if (right) {
                    nOrder = 2002;
                } else {
                    nOrder = 1999;
                }
            }

            foreach (var renderer in necktieRenderers) {
                renderer.sortingOrder = nOrder;
            }
        }

        private void OnStartPunch() {
            spriteAnimator.SetSquence(kickSequence);
            talker.ChangeIndexOffset(2);
            UpdateNecktie();

            // Deactivating first makes each punch re-enable the effect object, even when the
            // previous punch left it active.
            kickEffect.SetActive(false);
            kickEffect.SetActive(true);
        }

        private void OnDie() {
            // Only decrements; there is no lower bound on lifeCount here.
            lifeCount--;
        }

        private void OnBossDie() {
            health.KeepAtLeastOne = true;
        }
    }
}
