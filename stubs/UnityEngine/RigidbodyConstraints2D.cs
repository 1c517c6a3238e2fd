// Stand-in for the Unity engine: a body's frozen axes (kept, not enforced by the plain physics).
namespace UnityEngine {
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }
}
