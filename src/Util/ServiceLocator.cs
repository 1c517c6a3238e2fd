/*
 * Finds scene objects by type or by tag and throws InvalidOperationException when a required one
 * is missing. Get with required false returns null instead. GetGameObjects does not throw when
 * nothing matches; Unity then returns an empty array.
 */
using UnityEngine;

namespace App {
    public static class ServiceLocator {
        public static T Get<T>(bool required = true) where T : Object {
            var found = Object.FindObjectOfType<T>();
            if (found == null && required) {
                throw new System.InvalidOperationException("No " + typeof(T).Name + " in the scene");
            }
            return found;
        }

        public static GameObject GetGameObject(string tag) {
            var found = GameObject.FindWithTag(tag);
            if (found == null) {
                throw new System.InvalidOperationException("No object tagged " + tag + " in the scene");
            }
            return found;
        }

        public static GameObject[] GetGameObjects(string tag) {
            return GameObject.FindGameObjectsWithTag(tag);
        }
    }
}
