// Stand-in for the Unity engine: the transform of a UI object, with its anchors in the parent's rectangle.
namespace UnityEngine {
    public class RectTransform : Transform {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }
}
