/*
 * Holds the object's world height at freezeY every frame and leaves x and z as they are.
 */
using UnityEngine;

public class StayOnGround : MonoBehaviour {

    public float freezeY;

    void Update () {

        Vector3 pos = transform.position;
        if (pos.y != freezeY) {
            transform.position = new Vector3(pos.x, freezeY, pos.z);
        }

    }
}
