// Stand-in for the Unity engine: how a body takes part in physics.
namespace UnityEngine {
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
}
