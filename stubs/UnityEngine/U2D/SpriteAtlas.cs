// Stand-in for the Unity engine: a sprite atlas asset (nothing reads it; it gives UnityEngine.U2D a type).
namespace UnityEngine.U2D {
    public class SpriteAtlas : Object {
    }
}
