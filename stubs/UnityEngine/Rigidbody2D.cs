// Stand-in for the Unity engine: a body that the plain physics step moves by its velocity.
namespace UnityEngine {
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode) {
            if (bodyType != RigidbodyType2D.Static) {
                velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
            }
        }
    }
}
