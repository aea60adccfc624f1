/*
 * Spins part continuously, with angle in Euler degrees per second.
 */
using UnityEngine;

public class MovingParts : MonoBehaviour {
    public Transform part;
    public Vector3 angle;

    void Update() {
        part.Rotate(angle * Time.deltaTime);
    }
}
