// Stand-in for the Unity engine: what a collision message tells of the other collider.
namespace UnityEngine {
    public class Collision2D {
        internal Collision2D(Collider2D other) {
            collider = other;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
}
