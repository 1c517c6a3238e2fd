// Stand-in for the Unity engine: loading a scene records its name; nothing is loaded.
namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        private static string activeScene = "";

        public static void LoadScene(string sceneName) {
            activeScene = sceneName;
        }

        public static Scene GetActiveScene() {
            return new Scene(activeScene);
        }

        internal static void Reset() {
            activeScene = "";
        }
    }
}
