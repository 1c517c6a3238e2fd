// Stand-in for the Unity engine: preferences kept in memory.
using System.Collections.Generic;

namespace UnityEngine {
    public static class PlayerPrefs {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static void SetInt(string key, int value) {
            values[key] = value;
        }

        public static bool HasKey(string key) {
            return values.ContainsKey(key);
        }
    }
}
