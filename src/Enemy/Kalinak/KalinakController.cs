/*
 * Runs a scripted scene driven by the player. A player carrying money who comes close gives it to
 * Kalinak. Kalinak then walks left, turns back right toward edo and rolls out money. He snorts
 * while edo speeds up, shakes, shrinks and slides to moneyRollEntrance. Finally he runs off
 * faster. Update moves through KalinakState using chained DurationTimers, and pauseTimer freezes
 * every step. FixedUpdate turns the current state into movement input, and Animate picks the
 * sprite sequence. The edo effects are written to static fields on ChmelarLeg, ChmelarEyes and
 * ChmelarShaker.
 */
using App.Animations;
using App.Enemy.Chmelar;
using App.Enemy.Kiska;
using App.Player;
using App.Spawn;
using UnityEngine;

namespace App.Enemy.Kalinak {
  public class KalinakController : MonoBehaviour {
    public Sprite[] idleSequence;
    public Sprite[] walkSequence;
    public Sprite[] jumpSequence;
    public Sprite[] snortSequence;
    public float maxWalkAnimationSpeed = 10f;
    /// <summary>
    /// Absolute horizontal speed above this counts as walking in Animate; at or below it the idle
    /// sequence is shown.
    /// </summary>
    public float walkVelocityTreshold = 0.01f;
    public SpriteAnimator spriteAnimator;

    [Space]
    public float startMovingDelay = 2f;
    public float showMoneyDelay = 1f;
    public float moveLeftDuration = 3f;

    /// <summary>
    /// Compared against horizontal distance only; any vertical offset between Kalinak and edo is
    /// ignored.
    /// </summary>
    public float stopBeforeEdoDistance = 2f;

    public Transform edo;

    public float rollDuration = 1.2f;
    public GameObject handContainer;
    public GameObject moneyPrefab;
    public Vector2 moneyOffset;
    public float snortDuration = 8f;
    public float edoShrinkSpeed = 1f;
    public float edoShrinkDelay = 1f;
    public float edoMoveToEntranceSpeed = 6f;
    public float edoLegMoveMultiplier = 6f;
    public float edoEyesSpeedMultiplier = 4f;
    public float speedUpEdoDelay = 0.5f;
    public float edoShakeDelay = 2f;
    [Space]
    public Transform moneyRollEntrance;
    [Space]
    public float runAwayDelay = 0.5f;

    public float fastMotionMultiplier = 3f;

    public AudioClip snortClip;
    public AudioClip runAwayClip;
    public float runAwaySoundDelay = 1f;

    private DurationTimer pauseTimer = new DurationTimer(false);
    private DurationTimer moveLeftTimer = new DurationTimer(false);
    private DurationTimer stopBeforeEdoTimer = new DurationTimer(false);
    private DurationTimer rollTimer = new DurationTimer(false);
    private DurationTimer speedUpEdoTimer = new DurationTimer(false);
    private DurationTimer shrinkEdoTimer = new DurationTimer(false);
    private DurationTimer shakeEdoTimer = new DurationTimer(false);
    private DurationTimer stopSnortTimer = new DurationTimer(false);
    private DurationTimer runAwaySoundTimer = new DurationTimer(false);

    private CharacterController2d characterController;
    private Rigidbody2D _rigidbody;
    private HitHandler hitHandler;
    private AudioSource audioSource;
    private Transform player;
    private Inventory playerInventory;
    private KalinakState state;
    private GameObject money;

    private void Awake() {
      characterController = this.GetComponentSafe<CharacterController2d>();
      _rigidbody = this.GetComponentSafe<Rigidbody2D>();
      hitHandler = this.GetComponentSafe<HitHandler>();
      audioSource = this.GetComponentSafe<AudioSource>();
      player = ServiceLocator.GetGameObject("Player").transform;
      playerInventory = player.GetComponentSafe<Inventory>();
    }

    private void Update() {
      // While the pause timer is in progress, every state step waits and FixedUpdate feeds zero
      // movement, so each pause holds the scene still.
      if (pauseTimer.InProgress()) {
        return;
      }

      if (playerInventory.HasMoney) {
        // This fires for a player carrying money within 0.7 world units. The money is spent, hits
        // on Kalinak are turned off and the start-delay pause begins.
        if ((player.position - transform.position).magnitude < 0.7f) {
          state = KalinakState.MovingLeft;
          hitHandler.PreventHit = true;
          playerInventory.SpendMoney();
          pauseTimer.Run(startMovingDelay);
          return;

        }
      }

      if (state == KalinakState.MovingLeft && !moveLeftTimer.Running()) {
        moveLeftTimer.Run(moveLeftDuration);
      }
      // The timer is stopped right away so this transition cannot fire again on the next frame.
      if (moveLeftTimer.Done()) {
        state = KalinakState.MovingToEdo;
        moveLeftTimer.Stop();
      }

      if (state == KalinakState.MovingToEdo) {
        if (Mathf.Abs(transform.position.x - edo.position.x) < stopBeforeEdoDistance) {
          state = KalinakState.StandBeforeEdo;
          stopBeforeEdoTimer.Run(1f);
        }
      }

      // After the fixed one-second stand, the showMoneyDelay pause runs before the roll begins.
      // Returning skips the rest of this frame.
      if (stopBeforeEdoTimer.Done()) {
        state = KalinakState.RollingMoney;
        stopBeforeEdoTimer.Stop();
        pauseTimer.Run(showMoneyDelay);
        return;
      }

      if (state == KalinakState.RollingMoney && !rollTimer.Running()) {
        rollTimer.Run(rollDuration);
        money = Instantiate(moneyPrefab,
          transform.position + new Vector3(moneyOffset.x, moneyOffset.y),
          Quaternion.identity);
      }
      // The four timers start together, so their delays count from the same moment. With the
      // defaults, legs and eyes speed up at 0.5 s, shrinking starts at 1 s, shaking at 2 s and the
      // snort ends at 8 s.
      if (rollTimer.Done()) {
        state = KalinakState.SnortEdo;
        rollTimer.Stop();
        speedUpEdoTimer.Run(speedUpEdoDelay);
        shakeEdoTimer.Run(edoShakeDelay);
        shrinkEdoTimer.Run(edoShrinkDelay);
        stopSnortTimer.Run(snortDuration);
        Destroy(money);
        handContainer.SetActive(true);
        spriteAnimator.SetSquence(snortSequence);
        audioSource.PlayOneShot(snortClip);
      }

      if (speedUpEdoTimer.Done()) {
        speedUpEdoTimer.Stop();
        ChmelarLeg.speedMultiplier = edoLegMoveMultiplier;
        ChmelarEyes.speedMultiplier = edoEyesSpeedMultiplier;
      }
      if (shakeEdoTimer.Done()) {
        shakeEdoTimer.Stop();
        ChmelarShaker.shaking = true;
      }
      // This timer is never stopped, so the block runs every frame once it is done. A scale of
      // (1,1,1) is about 1.41 from (0,0,1), so at edoShrinkSpeed 1 edo vanishes in roughly 1.4 s.
      if (shrinkEdoTimer.Done()) {
        edo.localScale = Vector3.MoveTowards(edo.localScale, new Vector3(0, 0, 1f), Time.deltaTime * edoShrinkSpeed);
        edo.position = Vector3.MoveTowards(edo.position, moneyRollEntrance.position, Time.deltaTime * edoMoveToEntranceSpeed);
      }

      if (stopSnortTimer.Done()) {
        state = KalinakState.RunAway;
        stopSnortTimer.Stop();
        handContainer.SetActive(false);
        spriteAnimator.SetSquence(idleSequence);
        // The multipliers are applied here once and never undone, so the run away stays faster.
        characterController.velocityChangeSpeed *= fastMotionMultiplier;
        characterController.maxMoveVelocity *= fastMotionMultiplier;
        pauseTimer.Run(runAwayDelay);
        runAwaySoundTimer.Run(runAwaySoundDelay);
      }

      if (runAwaySoundTimer.Done()) {
        runAwaySoundTimer.Stop();
        audioSource.PlayOneShot(runAwayClip);
      }
    }

    private void FixedUpdate() {
      float move = 0f;
      if (!pauseTimer.InProgress()) {
        if (state == KalinakState.MovingLeft) {
          move = -1f;
        } else if (state == KalinakState.MovingToEdo || state == KalinakState.RunAway) {
          move = 1f;
        }
      }
      characterController.Move(move);

      Animate();
    }

    private void Animate() {
      if (state == KalinakState.SnortEdo) {
        return; // animation already set
      }

      float xVelocity = Mathf.Abs(_rigidbody.velocity.x);
      if (xVelocity > walkVelocityTreshold) {
        // Animation speed follows the fraction of top speed: at half of maxMoveVelocity it plays
        // at 5.5 with the default maximum of 10. Lerp clamps anything above full speed.
        spriteAnimator.speed = Mathf.Lerp(1f, maxWalkAnimationSpeed, xVelocity / characterController.maxMoveVelocity);
        // Array Equals compares references, so the sequence is set only when a different array is
        // current, not on every physics step.
        if (!spriteAnimator.spriteSequence.Equals(walkSequence)) {
          spriteAnimator.SetSquence(walkSequence);
        }
      } else {
        if (!spriteAnimator.spriteSequence.Equals(idleSequence)) {
          spriteAnimator.SetSquence(idleSequence);
        }
      }
    }

  }
}
