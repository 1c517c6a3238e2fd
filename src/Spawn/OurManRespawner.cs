/*
 * Recreates one of our men respawnDelay seconds after NotifyDeath is called for its type, at the
 * spawn point with the same index. Each type has its own DurationTimer, so two types can wait at
 * once. A second death of the same type restarts that type's wait.
 */
using UnityEngine;

namespace App.Spawn {
    public class OurManRespawner : MonoBehaviour {
        // one prefab and spawn point for each OurManType, in its order
        public GameObject[] prefabs;
        public Transform[] spawnPoints;
        public float respawnDelay = 3f;

        private DurationTimer[] respawnTimers;

        public void NotifyDeath(OurManType type) {
            respawnTimers[(int)type].Run(respawnDelay);
        }

        private void Awake() {
            respawnTimers = new DurationTimer[prefabs.Length];
            for (var i = 0; i < prefabs.Length; i++) {
                respawnTimers[i] = new DurationTimer();
            }
        }

        private void Update() {
            for (var i = 0; i < respawnTimers.Length; i++) {
                if (respawnTimers[i].Done()) {
                    // Stopping first keeps Done from staying true on the next frame, so each wait
                    // spawns only once.
                    respawnTimers[i].Stop();
                    Instantiate(prefabs[i], spawnPoints[i].position, Quaternion.identity);
                }
            }
        }
    }
}
