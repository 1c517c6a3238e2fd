/*
 * Fires a shot straight at the player every shotInterval seconds. The first shot comes one
 * interval after Awake. The direction is the normalized offset from this object to the player at
 * the moment of firing.
 */
using App.Weapon;
using UnityEngine;

namespace App.Enemy.Sulik {
  public class Sulik : MonoBehaviour {
    public float shotInterval = 4;

    private ShotController shotController;
    private Transform player;
    private DurationTimer shotTimer = new DurationTimer(false);

    private void Awake() {
      shotController = this.GetComponentSafe<ShotController>();
      player = ServiceLocator.GetGameObject("Player").transform;
      shotTimer.Run(shotInterval);
    }

    private void Update() {
      if (shotTimer.Done()) {
        shotTimer.Run(shotInterval);
        shotController.Shot((player.position - transform.position).normalized, false, false);
      }
    }
  }
}
