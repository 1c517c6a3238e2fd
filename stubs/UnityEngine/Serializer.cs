// Stand-in for the Unity engine: what its serializer does to a script's public and [SerializeField] fields.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal static class Serializer {
        private static IEnumerable<FieldInfo> Fields(Type type) {
            for (; type != typeof(Object); type = type.BaseType) {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField)))) {
                        yield return field;
                    }
                }
            }
        }

        // A new script's null arrays become empty and its [Serializable] class fields new instances.
        internal static void Fill(Component component) {
            foreach (var field in Fields(component.GetType())) {
                if (field.GetValue(component) != null) {
                    continue;
                }
                if (field.FieldType.IsArray) {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                } else if (field.FieldType.IsClass && field.FieldType != typeof(string) && field.FieldType.IsDefined(typeof(SerializableAttribute), false)) {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        // Copies the fields of an original component, pointing references into the copied hierarchy at the copy.
        internal static void Copy(Component from, Component to, Dictionary<Object, Object> copies) {
            foreach (var field in Fields(from.GetType())) {
                var value = field.GetValue(from);
                if (value is Object original && copies.TryGetValue(original, out var copy)) {
                    value = copy;
                } else if (value is Object[] originals) {
                    var array = (Object[])Array.CreateInstance(field.FieldType.GetElementType(), originals.Length);
                    for (var i = 0; i < originals.Length; i++) {
                        array[i] = originals[i] != null && copies.TryGetValue(originals[i], out var item) ? item : originals[i];
                    }
                    value = array;
                }
                field.SetValue(to, value);
            }
        }
    }
}
