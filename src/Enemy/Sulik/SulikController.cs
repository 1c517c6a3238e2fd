/*
 * Controls a flying enemy that attacks and talks. A player within attackDistance triggers the
 * "Fly" animation, but only from the Idle state. Any collision with the player deals damage.
 * Talking starts as soon as the player is first noticed, then repeats after random pauses while
 * they stay noticed. All distances come from the set for the side the player is on, and death
 * disables the animator.
 */
using App.Player;
using App.Util;
using App.Util.Talking;
using System;
using UnityEngine;

namespace App.Enemy.Sulik {
  public class SulikController : MonoBehaviour {
    public SulikDistances leftDistances;
    public SulikDistances rightDistances;

    public float minTalkPause = 1f;
    public float maxTalkPause = 2f;

    public TalkerItem[] talkerItems;

    public float attackDamage = 0.34f;

    public int talkerIndexDebug = -1;

    private DurationTimer silenceTimer = new DurationTimer(false);

    private Animator animator;
    private Health health;
    private Talker talker;
    private Transform player;
    private PlayerTalker playerTalker;
    private HitHandler playerHitHandler;

    private FairIndexRandomizer indexRandomizer;

    private int idleHash = Animator.StringToHash("Base Layer.Idle");
    private bool playerNotified;

    /// <summary>
    /// Time of the latest Fly trigger, passed with each hit. It stays 0 until the first Fly.
    /// </summary>
    private float attackId;

    private void Awake() {
      animator = this.GetComponentSafe<Animator>();
      health = this.GetComponentSafe<Health>();
      talker = this.GetComponentSafe<Talker>();
      player = ServiceLocator.GetGameObject("Player").transform;
      playerTalker = player.GetComponent<PlayerTalker>();
      playerHitHandler = player.GetComponentSafe<HitHandler>();

      indexRandomizer = new FairIndexRandomizer(talkerItems.Length);

      health.OnDie += OnDie;
    }

    private void OnDestroy() {
      health.OnDie -= OnDie;
    }

    private void Update() {
      if (health.Dead()) {
        return;
      }

      var playerDistance = player.position - transform.position;
      float playerDistanceMagnitude = playerDistance.magnitude;
      var playerIsLeft = playerDistance.x < 0;
      var distances = playerIsLeft ? leftDistances : rightDistances;

      if (playerDistanceMagnitude < distances.attackDistance) {
        if (animator.GetCurrentAnimatorStateInfo(0).fullPathHash == idleHash) {
          animator.SetTrigger("Fly");
          attackId = Time.time;
        }
      }

      //talk
      if (playerNotified) {
        if (playerDistanceMagnitude > distances.lostDistance) {
          playerNotified = false;
        }
      } else {
        if (playerDistanceMagnitude < distances.notifyDistance) {
          playerNotified = true;

          // An opening line is skipped if Sulik is already talking or the player is speaking.
          if (!talker.Running() && !playerTalker.Talking()) {
            silenceTimer.Stop();
            if (talkerIndexDebug > -1) {
              talker.Run(talkerItems[talkerIndexDebug]);
            } else {
              talker.Run(talkerItems[indexRandomizer.GetRandomIndex()]);
            }
          }
        }
      }

      // Without a noticed player, no repeat talks start and no silence timer runs.
      if (!playerNotified) {
        return;
      }

      if (!talker.Running() && silenceTimer.Done()) {
        silenceTimer.Stop();
        if (talkerIndexDebug > -1) {
          talker.Run(talkerItems[talkerIndexDebug]);
        } else {
          talker.Run(talkerItems[indexRandomizer.GetRandomIndex()]);
        }
      } else if (!talker.Running() && !silenceTimer.Running()) {
        // The pause is a random float between minTalkPause and maxTalkPause; the next talk begins
        // when it ends.
        silenceTimer.Run(UnityEngine.Random.Range(minTalkPause, maxTalkPause));
      }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
      if (collision.transform.Equals(player)) {
        playerHitHandler.HandleHit(attackDamage, HitType.SulikPunch, false, attackId, 0f, new Vector2(-8f, 4f).normalized);
      }
    }

    private void OnDie() {
      animator.enabled = false;
    }
  }

  [Serializable]
  public class SulikDistances {
    public float notifyDistance;
    public float lostDistance;
    public float attackDistance;
  }
}
