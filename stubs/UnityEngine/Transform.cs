// Stand-in for the Unity engine: position, rotation about z and scale, relative to the parent.
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position {
            // Unlike Unity, the world position here ignores the parent's rotation and only scales
            // and offsets the local position.
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set {
                if (parent == null) {
                    localPosition = value;
                } else {
                    var scale = parent.lossyScale;
                    var offset = value - parent.position;
                    localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
                }
            }
        }

        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Euler(0, 0, value.eulerAngles.z - parent.rotation.eulerAngles.z);
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        /// <summary>
        /// With worldPositionStays, only the world position is kept here, whereas Unity also keeps
        /// world rotation and scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays) {
                position = world;
            }
        }

        public void Rotate(Vector3 eulers) {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        private static float Divide(float value, float scale) {
            return scale == 0 ? 0 : value / scale;
        }
    }
}
