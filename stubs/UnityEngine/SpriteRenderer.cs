// Stand-in for the Unity engine: what a sprite is drawn with; nothing is drawn.
namespace UnityEngine {
    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }
}
