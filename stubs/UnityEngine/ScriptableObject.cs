// Stand-in for the Unity engine: a data asset.
using System;

namespace UnityEngine {
    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject {
            return Activator.CreateInstance<T>();
        }
    }
}
