/*
 * Spins its object each frame about axis, scaled by rate and frame time.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
    public Vector3 axis;
    public float rate;

    protected void Update() {
        transform.Rotate(axis * Time.deltaTime * rate);
    }
}
