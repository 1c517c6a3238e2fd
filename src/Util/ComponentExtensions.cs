/*
 * Component lookups that throw InvalidOperationException, naming the type and the object, where
 * Unity's own lookup would come back empty. The Component overloads forward to the GameObject
 * ones.
 */
using UnityEngine;

namespace App {
    public static class ComponentExtensions {
        public static T GetComponentSafe<T>(this Component component) {
            return component.gameObject.GetComponentSafe<T>();
        }

        public static T GetComponentInChildrenSafe<T>(this Component component) {
            return component.gameObject.GetComponentInChildrenSafe<T>();
        }

        public static T GetComponentSafe<T>(this GameObject gameObject) {
            return Required(gameObject.GetComponent<T>(), gameObject);
        }

        public static T GetComponentInChildrenSafe<T>(this GameObject gameObject) {
            // GetComponentInChildren also checks the object itself, so a match on the object
            // counts.
            return Required(gameObject.GetComponentInChildren<T>(), gameObject);
        }

        private static T Required<T>(T component, GameObject gameObject) {
            if (component == null) {
                throw new System.InvalidOperationException("No " + typeof(T).Name + " on " + gameObject.name);
            }
            return component;
        }
    }
}
