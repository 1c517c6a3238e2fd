// Stand-in for the Unity engine: an orthographic camera; main is the one tagged MainCamera.
namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToViewportPoint(Vector3 position) {
            var offset = position - transform.position;
            return new Vector3(0.5f + offset.x / (2 * orthographicSize * aspect), 0.5f + offset.y / (2 * orthographicSize), offset.z);
        }
    }
}
