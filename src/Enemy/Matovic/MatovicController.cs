/*
 * Controls an enemy that, once the player is near enough, alternates between talking and shooting.
 * Each Update measures the player's offset and updates two distance flags, each with separate on
 * and off thresholds chosen by which side the player is on. It then runs one of three branches:
 * start a talk after a quiet delay, end a finished talk, or fire on shotInterval. Facing is set
 * last, toward the player only while they are noticed.
 */
using App.Player;
using App.Util;
using App.Util.Talking;
using App.Weapon;
using System;
using UnityEngine;

namespace App.Enemy.Matovic {
  public class MatovicController : MonoBehaviour {
    public TalkerItem[] talkItems;
    public int notFirstTalkIndex;
    public MatovicPlayerDistances leftPlayerDistances;
    public MatovicPlayerDistances rightPlayerDistances;
    public float shotInterval = 0.3f;
    public int talkIndexDebug = -1;

    public float maxListeningDistance = 6f;

    private Health health;
    private MatovicAnimator animator;
    private ShotController shotController;
    private Talker talker;
    private Transform player;
    private PlayerTalker playerTalker;
    private FairIndexRandomizer indexRandomizer;

    private DurationTimer startTalkTimer = new DurationTimer(false);
    private DurationTimer shotTimer = new DurationTimer(false);
    private bool shotRightGun;
    private bool playerNotified;
    private bool controlActive;

    private void Awake() {
      health = this.GetComponentSafe<Health>();
      animator = this.GetComponentSafe<MatovicAnimator>();
      shotController = this.GetComponentSafe<ShotController>();
      talker = this.GetComponentSafe<Talker>();
      player = ServiceLocator.GetGameObject("Player").transform;
      playerTalker = player.GetComponent<PlayerTalker>();
      shotTimer.Run(shotInterval);
      startTalkTimer.Run(1.5f);

      indexRandomizer = new FairIndexRandomizer(talkItems.Length);
      indexRandomizer.SetWeight(notFirstTalkIndex, 0);
    }


    private void Start() {
      animator.SetOrientation(MatovicOrientation.Front);
      talker.ChangeIndexOffset(2);
    }

    private void Update() {
      if (health.Dead()) {
        return;
      }

      var playerDistance = player.position - transform.position;
      float playerDistanceMagnitude = playerDistance.magnitude;
      var playerIsLeft = playerDistance.x < 0;

      UpdateControlActive(playerDistanceMagnitude, playerIsLeft);

      // Any player speech during the wait restarts it, so Matovic speaks only after 1.5 s of
      // player silence.
      if (startTalkTimer.Running()) {
        if (playerTalker.Talking()) {
          startTalkTimer.Run(1.5f);
        }
      }

      if (startTalkTimer.Done()) {
        if (controlActive) {
          startTalkTimer.Stop();
          if (talkIndexDebug > -1) {
            talker.Run(talkItems[talkIndexDebug]);
          } else {
            talker.Run(talkItems[indexRandomizer.GetRandomIndex()]);
          }
        }
      } else if (talker.Done()) {
        talker.Stop();
        startTalkTimer.Run(1.5f);
        shotTimer.Run(shotInterval);
        playerTalker.NotifyMatovicTalkDone();
      } else if (!talker.Running()) {
        if (shotTimer.Done() && controlActive) {
          // While the player is talking, shots are fired only if they are within
          // maxListeningDistance.
          if (!playerTalker.Talking() || playerDistanceMagnitude < maxListeningDistance) {
            shotTimer.Run(shotInterval);
            if (animator.Orientation == MatovicOrientation.Left) {
              shotController.Shot(Vector2.left, false, false);
            } else if (animator.Orientation == MatovicOrientation.Right) {
              shotController.Shot(Vector2.right, true, false);
            } else {
              // Facing front, shots go upward and alternate between the two guns.
              shotController.Shot(Vector2.up, shotRightGun, true);
              shotRightGun = !shotRightGun;
            }
          }
        }
      }

      UpdatePlayerNotified(playerDistanceMagnitude, playerIsLeft);
      var orientation = MatovicOrientation.Front;
      if (playerNotified) {
        // An x offset of exactly zero counts as left.
        orientation = playerDistance.x > 0 ? MatovicOrientation.Right : MatovicOrientation.Left;
      }
      if (orientation != animator.Orientation) {
        animator.SetOrientation(orientation);
        // The talker's index offset is 2 when facing front and 0 for either side.
        talker.ChangeIndexOffset(orientation == MatovicOrientation.Front ? 2 : 0);
      }
    }

    /// <summary>
    /// The band between startControlDistance and stopControlDistance keeps the flag from
    /// flickering. For example, with 5 and 8, control turns on under 5 and stays on until the
    /// player is beyond 8.
    /// </summary>
    private void UpdateControlActive(float playerDistanceMagnitude, bool playerIsLeft) {
      var distances = playerIsLeft ? leftPlayerDistances : rightPlayerDistances;
      if (controlActive) {
        if (health.Dead() || playerDistanceMagnitude > distances.stopControlDistance) {
          controlActive = false;
        }
      } else {
        if (playerDistanceMagnitude < distances.startControlDistance && !health.Dead()) {
          controlActive = true;
          // Activation restarts both timers, so the first shot and the first talk each wait their
          // full delay.
          shotTimer.Run(shotInterval);
          startTalkTimer.Run(1.5f);
        }
      }
    }

    /// <summary>
    /// Same two-threshold pattern as control: noticed under notifyDistance, lost only beyond
    /// lostDistance.
    /// </summary>
    private void UpdatePlayerNotified(float playerDistanceMagnitude, bool playerIsLeft) {
      var distances = playerIsLeft ? leftPlayerDistances : rightPlayerDistances;
      if (playerNotified) {
        if (playerDistanceMagnitude > distances.lostDistance) {
          playerNotified = false;
        }
      } else {
        if (playerDistanceMagnitude < distances.notifyDistance) {
          playerNotified = true;
        }
      }
    }

  }

  /// <summary>
  /// One set of these is kept per side, so the thresholds can differ depending on where the player
  /// stands.
  /// </summary>
  [Serializable]
  public class MatovicPlayerDistances {
    public float notifyDistance;
    public float lostDistance;
    public float startControlDistance;
    public float stopControlDistance;
  }
}
