// Stand-in for the Unity engine: the project's 2D physics settings that the step reads, gravity and the layer
// collision matrix.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Physics2D {
        private static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();

        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            if (ignore) {
                ignoredPairs.Add(Pair(layer1, layer2));
            } else {
                ignoredPairs.Remove(Pair(layer1, layer2));
            }
        }

        internal static bool Ignored(int layer1, int layer2) {
            return ignoredPairs.Contains(Pair(layer1, layer2));
        }

        private static (int, int) Pair(int layer1, int layer2) {
            return (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
        }

        internal static void Reset() {
            ignoredPairs.Clear();
            gravity = new Vector2(0, -9.81f);
        }
    }
}
