// Stand-in for the Unity engine: a part of a GameObject.
namespace UnityEngine {
    public class Component : Object {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() {
            return gameObject.GetComponentInChildren<T>();
        }

        public bool CompareTag(string tag) {
            return gameObject.CompareTag(tag);
        }
    }
}
