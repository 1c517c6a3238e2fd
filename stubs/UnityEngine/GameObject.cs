// Stand-in for the Unity engine: a scene object with its tag, layer, active flag, transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Unlike Unity, whose tag setter throws on an undefined tag, any string is accepted here.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject", params Type[] components) {
            this.name = name;
            transform = (Transform)Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            Engine.Add(this);
            foreach (var type in components) {
                if (!typeof(Transform).IsAssignableFrom(type)) {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (activeSelf != value) {
                var wasActive = activeInHierarchy;
                activeSelf = value;
                Engine.ActiveChanged(this, wasActive);
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            var component = Attach(type);
            Serializer.Fill(component);
            Engine.Wake(this);
            return component;
        }

        internal Component Attach(Type type) {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            foreach (var component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Unity skips inactive objects by default, but this stub searches inactive ones too.
        /// </summary>
        public T GetComponentInChildren<T>() {
            var found = GetComponent<T>();
            for (var i = 0; found == null && i < transform.children.Count; i++) {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public bool CompareTag(string tag) {
            return this.tag == tag;
        }

        /// <summary>
        /// An undefined tag just gives null here, whereas Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) {
            var found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.Objects().FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }
}
