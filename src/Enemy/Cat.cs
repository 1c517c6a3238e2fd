/*
 * Drives a cat enemy that waits until the player is within activationDistance, then walks left,
 * may throw shots at a player on its left, pounces when the player gets very close on that side,
 * and punches with a tornado when the player is in its attack zone. Each punch starts a fixed
 * cycle: a 1.2 s freeze on a static body, then a stay-back phase in which the cat backs away from
 * a crowding player and complains. Only the end of stay-back re-arms the punch. Update drives this
 * with DurationTimers, and FixedUpdate handles hits flagged by the attack zone event.
 */
using App.Animations;
using App.Audio;
using App.Player;
using App.Util;
using App.Util.Talking;
using App.Weapon;
using UnityEngine;

namespace App.Enemy {
    public class Cat : MonoBehaviour {
        [Space]
        public bool canShoot;
        [Space]
        public Sprite[] idleSequence;
        public Sprite[] walkSequence;
        public Sprite[] throwSequence;
        public Sprite[] attackSequence;
        public SpriteAnimator spriteAnimator;
        public GameObject tornado;
        public AudioClip attackClip;
        [Space]
        public Transform maxLeftPosition;
        public Transform maxRightPosition;
        [Space]
        public TalkerItem[] meowTalks;
        public TalkerItem noNoTalk;
        public TalkerItem attackTalk;

        private Rigidbody2D _rigidbody;
        private CharacterController2d characterController;
        private ShotController shotController;
        private Health health;
        private HitHandler hitHandler;
        private Talker talker;
        private AttackZone attackZone;
        private Grounder grounder;
        private Transform player;
        private HitHandler playerHitHandler;

        [Space]
        public float activationDistance = 20.0f;
        private bool activated;

        private DurationTimer freezeTimer = new DurationTimer(false);

        private bool playerHitted;

        [Space]
        public float jumpToPlayerDistance = 2.0f;
        public float jumpToPlayerSpeed = 13.0f;
        public float noGravityDuration = 1.0f;
        private DurationTimer noGravityTimer = new DurationTimer(false);

        [Space]
        public float stayBackDistance = 5.0f;
        public float stayBackDuration = 1.5f;

        private bool lurking;
        private DurationTimer stayBackTimer = new DurationTimer(false);

        /// <summary>
        /// Marks the cat as lurking and freezes its body. A lurking cat skips the activation
        /// distance check and ignores grounding when deciding paralysis. Its only action is the
        /// pounce, which clears lurking and makes the body dynamic again.
        /// </summary>
        public void SetLurking()
        {
            lurking = true;
            _rigidbody.bodyType = RigidbodyType2D.Static;
        }

        [Space]
        public float minShotDistance = 3.0f;
        public float maxShotDistance = 13.0f;
        public float shotAnimationDuration = 1.0f;
        private bool lastShotWasDoubled;
        private DurationTimer shotTimer = new DurationTimer(false);
        private DurationTimer shotAnimationTimer = new DurationTimer(false);

        [Space]
        public float maxWalkAnimationSpeed = 10.0f;
        public float walkVelocityTreshold = 0.1f;

        [Space]
        public float punchDamage = 0.25f;

        private float noNoDuration;
        public float maxNoNoDuration = 3.0f;

        private bool hitPlayer;
        public float interruptNoNoDistance = 2.0f;

        [Space]
        public float minMeowInterval = 12.0f;
        public float maxMeowInterval = 35.0f;
        public float meowDistance = 12.0f;
        private DurationTimer meowTimer = new DurationTimer(false);

        private void Awake() {
            _rigidbody = this.GetComponentSafe<Rigidbody2D>(); 
            characterController = this.GetComponentSafe<CharacterController2d>();
            shotController = GetComponent<ShotController>();
            health = this.GetComponentSafe<Health>();
            hitHandler = this.GetComponentSafe<HitHandler>();
            talker = this.GetComponentSafe<Talker>();
            attackZone = this.GetComponentInChildrenSafe<AttackZone>();
            grounder = this.GetComponentInChildrenSafe<Grounder>();
            player = ServiceLocator.GetGameObject("Player").transform;
            playerHitHandler = player.GetComponentSafe<HitHandler>();
            attackZone.OnEnter += OnEnterAttackZone;

            // The first meow wait uses half the normal interval range, 6 to 17.5 s with the
            // defaults; later waits use the full range.
            meowTimer.Run(Random.Range(minMeowInterval / 2, maxMeowInterval / 2));
        }

        private void OnDestroy()
        {
            attackZone.OnEnter -= OnEnterAttackZone;
        }

        private void Update() {
            // Dying during the 1.2 s attack freeze ends the attack pose at once and calls
            // StornoFrozenHit on the player's HitHandler.
            if (health.Dead() && freezeTimer.Running())
            {
                freezeTimer.Stop();
                spriteAnimator.SetSquence(idleSequence);
                tornado.SetActive(false);
                talker.Run(meowTalks[Random.Range(0, meowTalks.Length)]);
                playerHitHandler.StornoFrozenHit();
            }

            // Any of these conditions blocks all movement and attack logic below for this frame: a
            // hit paralysis, death, not being grounded (unless lurking), the attack freeze, or the
            // pounce's low-gravity phase.
            bool motionParalyzed = hitHandler.MotionParalyzed || health.Dead() || (!grounder.Grounded() && !lurking) || freezeTimer.Running() || noGravityTimer.Running();
            int moveDir = 0;

            var distance = (transform.position - player.position).magnitude;
            var playerIsLeft = transform.position.x >= player.position.x;

            if (meowTimer.Done())
            {
                meowTimer.Run(Random.Range(minMeowInterval, maxMeowInterval));
                if (playerIsLeft && distance < meowDistance && !talker.Running() && !health.Dead())
                {
                    talker.Run(meowTalks[Random.Range(0, meowTalks.Length)]);
                }
            }

            if (!activated && !lurking && distance <= activationDistance)
            {
                activated = true;
            }

            // noNoDuration drains at one unit per second and is floored at zero. The crowding
            // branch below adds two per second while the talker is idle, a net gain of one per
            // second.
            noNoDuration -= Time.deltaTime;
            if (noNoDuration < 0) noNoDuration = 0;

            if (activated || lurking)
            {
                if (!motionParalyzed)
                {
                    var velocity = Mathf.Abs(_rigidbody.velocity.x);
                    if (velocity > walkVelocityTreshold)
                    {
                        // Walk animation speed follows horizontal speed. Lerp clamps the fraction
                        // to 0–1, so at half of maxMoveVelocity the animation runs at 5 with the
                        // default maximum of 10.
                        spriteAnimator.speed = Mathf.Lerp(0, maxWalkAnimationSpeed, velocity / characterController.maxMoveVelocity);
                        if (!shotAnimationTimer.InProgress() && spriteAnimator.spriteSequence != walkSequence)
                            spriteAnimator.SetSquence(walkSequence);
                    } else
                    {
                        if (!shotAnimationTimer.InProgress() && spriteAnimator.spriteSequence != idleSequence)
                            spriteAnimator.SetSquence(idleSequence);
                    }


                    // Pounces when the player is within jumpToPlayerDistance on the left and
                    // stay-back is not running. The launch aims at the player plus 1.7 units
                    // upward (no offset from a lurking start) at jumpToPlayerSpeed, with gravity
                    // cut to 0.15. The running noGravityTimer then marks the cat paralysed, so the
                    // launch is not repeated on the following frames.
                    if (distance < jumpToPlayerDistance && player.position.x < transform.position.x && !stayBackTimer.Running())
                    {
                        spriteAnimator.SetSquence(idleSequence);
                        var noGravityOffset = lurking ? Vector3.zero : Vector3.up * 1.7f;
                        noGravityTimer.Run(noGravityDuration);
                        lurking = false;
                        activated = true;
                        _rigidbody.bodyType = RigidbodyType2D.Dynamic;
                        _rigidbody.gravityScale = 0.15f;
                        _rigidbody.velocity = (((player.transform.position - transform.position) + noGravityOffset).normalized) * jumpToPlayerSpeed;
                        grounder.Paralyze(noGravityDuration + 0.2f);
                        shotTimer.Stop();
                    }
                    else if (!lurking)
                    {
                        // Stay-back: while the player crowds it from the left inside
                        // stayBackDistance, the cat walks right, bounded by maxRightPosition when
                        // one is set.
                        if (stayBackTimer.Running() && player.position.x < transform.position.x && distance < stayBackDistance)
                        {
                            if (!talker.Running())
                            {
                                noNoDuration += Time.deltaTime * 2;
                            }
                            // With the default maxNoNoDuration of 3, about three seconds of
                            // crowding while the talker is silent triggers the complaint line and
                            // resets the counter.
                            if (noNoDuration > maxNoNoDuration)
                            {
                                noNoDuration = 0;
                                talker.Run(noNoTalk);
                            }
                            if (!shotAnimationTimer.InProgress() && (maxRightPosition == null || maxRightPosition.position.x > transform.position.x))
                                moveDir = 1;
                        } else
                        {
                            // Otherwise the cat walks left, bounded by maxLeftPosition when one is
                            // set, except during a throw or stay-back.
                            if (!shotAnimationTimer.InProgress() && !stayBackTimer.Running() && (maxLeftPosition == null || maxLeftPosition.position.x < transform.position.x))
                                moveDir = -1;

                            if (canShoot && grounder.Grounded())
                            {
                                if (player.position.x < transform.position.x && distance > minShotDistance && distance < maxShotDistance)
                                {
                                    // The first qualifying frame only starts a random 0.3–3 s
                                    // wait. The shot fires once that wait is done, and later shots
                                    // follow every 0.6–2.7 s while the player stays in range.
                                    if (!shotTimer.Running())
                                    {
                                        shotTimer.Run(Random.Range(0.3f, 3.0f));
                                    }
                                    else if (shotTimer.Done())
                                    {
                                        // Shoots along the facing direction. The throw sequence
                                        // then plays for shotAnimationDuration, during which the
                                        // walk and idle animations and all movement are held.
                                        shotController.Shot(characterController.RightOrientation ? Vector2.right : Vector2.left, characterController.RightOrientation, false);
                                        shotTimer.Run(Random.Range(0.6f, 2.7f));
                                        shotAnimationTimer.Run(shotAnimationDuration);
                                        spriteAnimator.SetSquence(throwSequence);
                                    }
                                }
                            }
                        }
                    }
                } 
            }

            characterController.Move(moveDir, false);

            // End of the attack freeze: the body turns dynamic again and the stay-back phase
            // starts, lasting stayBackDuration (1.5 s by default).
            if (freezeTimer.Done())
            {
                freezeTimer.Stop();
                _rigidbody.bodyType = RigidbodyType2D.Dynamic;
                stayBackTimer.Run(stayBackDuration);
                spriteAnimator.SetSquence(idleSequence);
                tornado.SetActive(false);
                noNoDuration = 0;
            }

            if (noGravityTimer.Done())
            {
                noGravityTimer.Stop();
                _rigidbody.gravityScale = 1.0f;
            }

            if (stayBackTimer.Done())
            {
                // Stay-back is held open while a talker line plays, unless the player comes closer
                // than interruptNoNoDistance. Clearing playerHitted here is what re-arms the next
                // hit.
                if (!talker.Running() || distance < interruptNoNoDistance)
                {
                    stayBackTimer.Stop();
                    playerHitted = false;
                }
            }

            // Hits on a player already standing in the zone are handled here; entries signalled by
            // the attack zone event are handled in FixedUpdate.
            if (!health.Dead() && !playerHitted && attackZone.Triggered) {
                if (!stayBackTimer.Running() || stayBackTimer.GetProgressInSeconds() > 1.0f)
                {
                    HitPlayer();
                }
            }
        }

        private void FixedUpdate()
        {
            if (hitPlayer)
            {
                hitPlayer = false;

                if (!health.Dead())
                {
                    if (!stayBackTimer.Running() || stayBackTimer.GetProgressInSeconds() > 1.0f)
                    {
                        HitPlayer();
                    }
                }
            } 
        }

        private void OnEnterAttackZone(Transform player)
        {
            if (playerHitted)
            {
                return;
            }

            // Only sets a flag; the hit itself runs on the next FixedUpdate.
            hitPlayer = true;
        }

        /// <summary>
        /// Starts the attack. It marks the player as hit, freezes the cat for 1.2 s on a zeroed,
        /// static body, and shows the tornado. It then passes the player's HitHandler the punch
        /// damage, 1.2 and the direction (-4, 2) normalised, about (-0.89, 0.45).
        /// </summary>
        private void HitPlayer()
        {
            playerHitted = true;
            freezeTimer.Run(1.2f);
            spriteAnimator.SetSquence(attackSequence);
            tornado.SetActive(true);
            playerHitHandler.HandleHit(punchDamage, HitType.Tornado, false, 0, 1.2f, new Vector2(-4, 2).normalized);
            _rigidbody.velocity = Vector2.zero;
            _rigidbody.bodyType = RigidbodyType2D.Static;
            talker.Run(attackTalk);
        }
    }
}
