/*
 * Kinds of hit a HitHandler receives; Bullet sends HitType.Bullet.
 */
namespace App.Player {
    public enum HitType {
        Kick,
        Tornado,
        Bullet,
        Laser,
        KiskaTable,
        SulikPunch
    }
}
