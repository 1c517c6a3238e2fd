// Stand-in for the Unity engine: an axis-aligned box collider.
namespace UnityEngine {
    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal bool Overlaps(BoxCollider2D other) {
            Vector2 a = transform.position + Vector3.Scale(transform.lossyScale, offset);
            Vector2 b = other.transform.position + Vector3.Scale(other.transform.lossyScale, other.offset);
            Vector2 sizeA = Vector3.Scale(transform.lossyScale, size);
            Vector2 sizeB = Vector3.Scale(other.transform.lossyScale, other.size);
            return Mathf.Abs(a.x - b.x) * 2 < Mathf.Abs(sizeA.x) + Mathf.Abs(sizeB.x)
                && Mathf.Abs(a.y - b.y) * 2 < Mathf.Abs(sizeA.y) + Mathf.Abs(sizeB.y);
        }
    }
}
