/*
 * Moves a ship back and forth on a fixed height between target1 and a right-hand target. Velocity
 * ramps gradually rather than flipping at once. The right target becomes target3 once the player's
 * grounder reports a ship, and ResetStates returns it to target2. A missing or dead captain makes
 * the ship coast to a stop.
 */
using App.Player;
using App.Util;
using UnityEngine;

namespace App.Environment {
  public class Ship : MonoBehaviour {
    public Transform target1;
    public Transform target2;
    public Transform target3;

    public float maxMoveVelocity = 5;
    public float velocityChangeSpeed = 5;
    public bool goingRight;

    public Health captainHealth;

    private Rigidbody2D _rigidbody;
    private Grounder playerGrounder;

    private Transform rightTarget;
    private float yPosition;

    public void ResetStates() {
      rightTarget = target2;
    }

    private void Awake() {
      _rigidbody = this.GetComponentSafe<Rigidbody2D>();
      var player = ServiceLocator.GetGameObject("Player");
      playerGrounder = player.GetComponentInChildrenSafe<Grounder>();
      rightTarget = target2;
      yPosition = transform.position.y;
    }

    private void FixedUpdate() {
      if (playerGrounder.Ship != null) {
        rightTarget = target3;
      }
      // Resetting y each step keeps the ship at its starting height whatever forces act on it.
      transform.position = new Vector3(transform.position.x, yPosition, transform.position.z);
      float currentMove = _rigidbody.velocity.x;
      if (captainHealth == null || captainHealth.Dead()) {
        _rigidbody.velocity = new Vector2(Mathf.MoveTowards(_rigidbody.velocity.x, 0, velocityChangeSpeed * Time.fixedDeltaTime), 0);
      } else if (goingRight) {
        _rigidbody.velocity = new Vector2(Mathf.Clamp(currentMove + velocityChangeSpeed * Time.fixedDeltaTime, -maxMoveVelocity, maxMoveVelocity), 0);
        // Direction flips only after the target is passed, and velocity changes gradually. With
        // both values at 5, going from +5 to -5 takes 2 s, so the ship overshoots before turning.
        if (transform.position.x > rightTarget.position.x) {
          goingRight = false;
        }
      } else {
        _rigidbody.velocity = new Vector2(Mathf.Clamp(currentMove - velocityChangeSpeed * Time.fixedDeltaTime, -maxMoveVelocity, maxMoveVelocity), 0);
        if (transform.position.x < target1.position.x) {
          goingRight = true;
        }
      }
    }
  }
}
