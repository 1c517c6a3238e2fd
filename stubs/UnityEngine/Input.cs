// Stand-in for the Unity engine: the keyboard, whose keys the host holds and releases.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Input {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key) {
            return held.Contains(key) && !heldLastFrame.Contains(key);
        }

        public static void SetKey(KeyCode key, bool down) {
            if (down) {
                held.Add(key);
            } else {
                held.Remove(key);
            }
        }

        internal static void EndFrame() {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        internal static void Reset() {
            held.Clear();
            heldLastFrame.Clear();
        }
    }
}
