// Stand-in for the Unity engine: an axis-aligned box collider.
namespace UnityEngine {
    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal Vector2 Center => transform.position + Vector3.Scale(transform.lossyScale, offset);

        internal bool Overlaps(BoxCollider2D other) {
            var depth = Depth(other);
            return depth.x > 0 && depth.y > 0;
        }

        // how far the two boxes reach into each other on each axis
        internal Vector2 Depth(BoxCollider2D other) {
            Vector2 sizeA = Vector3.Scale(transform.lossyScale, size);
            Vector2 sizeB = Vector3.Scale(other.transform.lossyScale, other.size);
            var distance = Center - other.Center;
            return new Vector2((Mathf.Abs(sizeA.x) + Mathf.Abs(sizeB.x)) / 2 - Mathf.Abs(distance.x),
                (Mathf.Abs(sizeA.y) + Mathf.Abs(sizeB.y)) / 2 - Mathf.Abs(distance.y));
        }
    }
}
