// Stand-in for the Unity engine: how AddForce applies its force.
namespace UnityEngine {
    public enum ForceMode2D { Force, Impulse }
}
