/*
 * Listens for this object's Health death event and reports it, with the configured type, to
 * OurManRespawner. It unsubscribes when destroyed.
 */
using App.Spawn;
using App.Util;
using UnityEngine;

namespace App.Enemy.Kalinak {
  public class OurManNotifier : MonoBehaviour {
    public OurManType type;
    private Health health;

    private void Awake() {
      health = this.GetComponentSafe<Health>();
      health.OnDie += OnDie;
    }

    private void OnDestroy() {
      health.OnDie -= OnDie;
    }

    private void OnDie() {
      ServiceLocator.Get<OurManRespawner>().NotifyDeath(type);
    }
  }
}
