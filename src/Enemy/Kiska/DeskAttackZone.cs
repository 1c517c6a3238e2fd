/*
 * Tracks whether the player's collider is touching this one. Each new contact raises OnHitPlayer,
 * and PlayerIn stays true until that contact ends.
 */
using System;
using UnityEngine;

namespace App.Enemy.Kiska {
  public class DeskAttackZone : MonoBehaviour {
    public event Action OnHitPlayer;
    private Transform player;
    private bool playerIn;

    public bool PlayerIn => playerIn;

    private void Awake() {
      player = ServiceLocator.GetGameObject("Player").transform;
    }

    private void OnCollisionEnter2D(Collision2D collision) {
      if (collision.transform.Equals(player)) {
        // The flag is set before the event fires, so handlers already see PlayerIn as true.
        playerIn = true;
        if (OnHitPlayer != null) {
          OnHitPlayer();
        }
      }
    }

    private void OnCollisionExit2D(Collision2D collision) {
      if (collision.transform.Equals(player)) {
        playerIn = false;
      }
    }
  }
}
