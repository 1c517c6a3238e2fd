// Stand-in for the Unity engine: the base of every engine object. A destroyed object compares equal to null.
namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            return Engine.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0f) {
            Engine.Destroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object {
            foreach (var gameObject in Engine.Objects()) {
                if (gameObject.activeInHierarchy && gameObject.GetComponent<T>() is T found) {
                    return found;
                }
            }
            return null;
        }

        public static bool operator ==(Object a, Object b) {
            var aNull = (object)a == null || a.destroyed;
            var bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
