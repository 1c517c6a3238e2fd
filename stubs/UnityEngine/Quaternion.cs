// Stand-in for the Unity engine: a rotation, about z alone in this 2D game, so rotations add.
namespace UnityEngine {
    public struct Quaternion {
        private float angle;

        public static Quaternion identity => new Quaternion();

        public Vector3 eulerAngles => new Vector3(0, 0, Mathf.Repeat(angle, 360f));

        public static Quaternion Euler(float x, float y, float z) {
            return new Quaternion { angle = z };
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return Euler(0, 0, a.angle + b.angle);
        }
    }
}
