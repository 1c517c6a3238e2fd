/*
 * Kinds of our men; the value indexes OurManRespawner's prefabs, spawn points and timers.
 */
namespace App.Spawn {
    public enum OurManType {
        Kalinak,
        Edo
    }
}
