/*
 * Spawns a bullet from the prefab at one of four shot points, chosen by side and by front, and
 * sends it along the given direction at bulletSpeed. It passes this object's HitHandler so the
 * bullet ignores its shooter.
 */
using App.Player;
using UnityEngine;

namespace App.Weapon {
    public class ShotController : MonoBehaviour {
        public GameObject bulletPrefab;
        public float bulletSpeed = 8f;
        public Transform leftShotPoint;
        public Transform rightShotPoint;
        public Transform leftFrontShotPoint;
        public Transform rightFrontShotPoint;

        private HitHandler hitHandler;

        public void Shot(Vector2 direction, bool right, bool front = false) {
            var shotPoint = front ? (right ? rightFrontShotPoint : leftFrontShotPoint) : (right ? rightShotPoint : leftShotPoint);
            var bullet = Instantiate(bulletPrefab, shotPoint.position, Quaternion.identity);
            // Normalizing fixes the speed whatever the direction's length: (3, 4) becomes (0.6,
            // 0.8) times 8, a speed of 8. A zero vector gives zero velocity.
            bullet.GetComponentSafe<Bullet>().Fly(direction.normalized * bulletSpeed, hitHandler);
        }

        private void Awake() {
            // This is a plain GetComponent, so with no HitHandler the shooter is null, and the
            // bullet's shooter check then excludes no target.
            hitHandler = GetComponent<HitHandler>();
        }
    }
}
