// Stand-in for the Unity engine: random numbers, seeded afresh by Engine.Reset.
namespace UnityEngine {
    public static class Random {
        private static System.Random random = new System.Random(0);

        public static float Range(float min, float max) {
            return min + (float)random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max) {
            return max <= min ? min : random.Next(min, max);
        }

        internal static void Reset() {
            random = new System.Random(0);
        }
    }
}
