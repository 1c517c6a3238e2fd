/*
 * Each LateUpdate, after the frame's movement has run, places this object at the target's position
 * plus offset, raised by extraMobileYOffset.
 */
using UnityEngine;

namespace App.Camera {
    public class SimpleCameraFollower : MonoBehaviour {
        public Transform target;
        public Vector3 offset;
        public float extraMobileYOffset;

        private void LateUpdate() {
            transform.position = target.position + offset + Vector3.up * extraMobileYOffset;
        }
    }
}
