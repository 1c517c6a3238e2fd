// Stand-in for the Unity engine: a hinge joint's anchors (kept, not simulated).
namespace UnityEngine {
    public class HingeJoint2D : Behaviour {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
    }
}
