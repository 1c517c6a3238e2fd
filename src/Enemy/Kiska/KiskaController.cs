/*
 * Drives a desk attack on a loop: wait attackInterval, then attack for attackDuration, then wait
 * again. During an attack the desk animator's "Attack" flag is on and hits on Kiska are blocked.
 * The player is damaged at most once per attack, and only while they are in the desk zone and the
 * animator has reached the KiskaAttack state. Death disables the desk animator.
 */
using App.Player;
using App.Util;
using UnityEngine;

namespace App.Enemy.Kiska {
  public class KiskaController : MonoBehaviour {

    public float attackInterval = 3f;
    public float attackDuration = 0.4f;
    public float attackDamage = 0.34f;

    private Health health;
    private HitHandler hitHandler;
    private DurationTimer attackTimer = new DurationTimer(false);
    private DurationTimer stopAttackTimer = new DurationTimer(false);
    private Animator deskAnimator;
    private DeskAttackZone deskAttackZone;
    private HitHandler playerHitHandler;

    private int attackHash = Animator.StringToHash("Base Layer.KiskaAttack");
    private bool attacked;

    private void Awake() {
      health = this.GetComponentSafe<Health>();
      hitHandler = this.GetComponentSafe<HitHandler>();
      deskAnimator = transform.parent.GetComponentSafe<Animator>();
      deskAttackZone = transform.parent.GetComponentSafe<DeskAttackZone>();
      playerHitHandler = ServiceLocator.GetGameObject("Player").GetComponentSafe<HitHandler>();
      attackTimer.Run(attackInterval);

      health.OnDie += OnDie;
    }

    private void OnDestroy() {
      health.OnDie -= OnDie;
    }

    private void Update() {
      // The else-if keeps the start and end of an attack from both being handled in the same
      // frame.
      if (attackTimer.Done()) {
        attacked = false;
        attackTimer.Stop();
        stopAttackTimer.Run(attackDuration);
        deskAnimator.SetBool("Attack", true);
        hitHandler.PreventHit = true;
      } else if (stopAttackTimer.Done()) {
        stopAttackTimer.Stop();
        attackTimer.Run(attackInterval);
        deskAnimator.SetBool("Attack", false);
        hitHandler.PreventHit = false;
      }

      // attacked is cleared at each attack start, so a player who stays in the zone takes one hit
      // per swing.
      if (!attacked && stopAttackTimer.Running()) {
        if (deskAttackZone.PlayerIn) {
          if (deskAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == attackHash) {
            attacked = true;
            // Each hit passes the attack's start time, which stays the same for the whole attack
            // window. Knockback points up and to the left.
            playerHitHandler.HandleHit(attackDamage, HitType.KiskaTable, false, stopAttackTimer.GetStartTime(), 0f, new Vector2(-6f, 4f).normalized);
          }
        }
      }
    }

    private void OnDie() {
      deskAnimator.enabled = false;
    }

  }
}
