// Stand-in for the Unity engine: a collider, belonging to the nearest body on its object or a parent.
namespace UnityEngine {
    public class Collider2D : Behaviour {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody {
            get {
                for (var t = transform; t != null; t = t.parent) {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) {
                        return body;
                    }
                }
                return null;
            }
        }
    }
}
