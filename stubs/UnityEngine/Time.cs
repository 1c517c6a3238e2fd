// Stand-in for the Unity engine: game time, moved by Engine.Frame.
namespace UnityEngine {
    public static class Time {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
    }
}
