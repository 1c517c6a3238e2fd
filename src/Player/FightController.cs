/*
 * Runs a three-punch melee combo with timers. Punch starts a punch timed by attackTimer and
 * buffers a press made too soon after the current punch began in punchCacheTimer. After every
 * third chained punch it blocks input for triplePunchPause. Update replays a buffered press once
 * allowed, ends the punch when its duration passes, and hits whatever the child attack zone
 * reports while the punch lasts; entering the zone also hits. Each hit carries the punch's start
 * time as its id, so the target's HitHandler can drop repeat hits from the same punch.
 */
using System;
using App.Util;
using UnityEngine;

namespace App.Player {
    public class FightController : MonoBehaviour {

        public event Action OnStartPunch;
        public event Action OnStrike;

        public float punchDuration = 0.5f;
        public float minimalPunchDuration = 0.2f;
        public float punchCacheDuration = 0.1f;
        public float triplePunchPause = 0.6f;
        public AudioSource missAudioSource;
        public AudioSource strikeAudioSource;
        public AudioClip[] missClips;
        public AudioClip[] strikeClips;

        private CharacterController2d characterController;
        private StayableAttackZone attackZone;

        private int punchCount;
        private DurationTimer attackTimer = new DurationTimer();
        private DurationTimer punchCacheTimer = new DurationTimer();
        private DurationTimer pauseTimer = new DurationTimer();

        public void Punch() {
            if (pauseTimer.InProgress()) {
                return;
            }

            // Early presses are remembered for punchCacheDuration and replayed by Update. With 0.2
            // and 0.1, a press at 0.15 s fires at 0.2 s, while one at 0.05 s expires at 0.15 s
            // without firing.
            if (attackTimer.InProgress() && attackTimer.GetProgressInSeconds() < minimalPunchDuration) {
                punchCacheTimer.Run(punchCacheDuration);
                return;
            }

            punchCount++;
            attackTimer.Run(punchDuration);

            missAudioSource.PlayOneShot(missClips[UnityEngine.Random.Range(0, missClips.Length)]);

            // The count also resets in Update when a punch runs out, so only three punches each
            // started before the previous one ended trigger the pause.
            if (punchCount == 3) {
                punchCount = 0;
                pauseTimer.Run(triplePunchPause);
            }

            if (OnStartPunch != null) {
                OnStartPunch();
            }
        }

        public bool PunchRunning() {
            return attackTimer.Running();
        }

        private void Awake() {
            characterController = this.GetComponentSafe<CharacterController2d>();
            attackZone = this.GetComponentInChildrenSafe<StayableAttackZone>();
            attackZone.OnEnter += OnEnterAttackZone;
        }

        private void OnDestroy() {
            attackZone.OnEnter -= OnEnterAttackZone;
        }

        private void Update() {
            if (punchCacheTimer.InProgress()) {
                // Replays the buffered press once no punch is running or the current one has
                // passed minimalPunchDuration, so Punch will not buffer it again.
                if (!attackTimer.Running() || attackTimer.GetProgressInSeconds() >= minimalPunchDuration) {
                    punchCacheTimer.Stop();
                    Punch();
                }
            }

            if (attackTimer.Running()) {       
                if (attackTimer.Done()) {
                    attackTimer.Stop();
                    punchCount = 0;
                } else if (attackZone.Triggered) {
                    // Hitting on every triggered frame only damages once per punch, because the
                    // same start-time id is passed each time.
                    HandleHit(attackTimer.GetStartTime());
                }
            }
        }

        private void OnEnterAttackZone() {
            if (attackTimer.InProgress()) {
                HandleHit(attackTimer.GetStartTime());
            }
        }

        private void HandleHit(float attackId) {
            // Targets tagged LookForRoot redirect to the object named by their MyRoot component,
            // so the hit reaches that root's HitHandler rather than the collider's own object.
            var target = attackZone.Target.CompareTag("LookForRoot") ?
                attackZone.Target.GetComponentSafe<MyRoot>().myRoot :
                attackZone.Target;

            var hitHandler = target.GetComponentSafe<HitHandler>();
            // Sends 1 damage of kick type toward the facing side, with no freeze and a normalized
            // (3,1) direction; the strike sound and OnStrike follow only when the hit is accepted.
            if (hitHandler.HandleHit(1, HitType.Kick, characterController.RightOrientation, attackId, 0, new Vector2(3, 1).normalized)) {
                strikeAudioSource.PlayOneShot(strikeClips[UnityEngine.Random.Range(0, strikeClips.Length)]);

                if (OnStrike != null) {
                    OnStrike();
                }
            }
        }
    }
}
