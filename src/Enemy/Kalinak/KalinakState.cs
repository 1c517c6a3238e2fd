/*
 * The named steps of Kalinak's state machine, from Waiting to RunAway.
 */
namespace App.Enemy.Kalinak {
    public enum KalinakState {
        Waiting,
        MovingLeft,
        MovingToEdo,
        StandBeforeEdo,
        RollingMoney,
        SnortEdo,
        RunAway
    }
}
