/*
 * Snaps this object to another transform's position and rotation, then resets the linked
 * TargetMover.
 */
using UnityEngine;

public class TargetHelper : MonoBehaviour {

    public Transform target;
    public TargetMover targetMover;
	Transform targetTransformToConformTo;
	bool firstRun =true;

    public void ResetTransform(Transform copyFrom) {
        transform.position = copyFrom.position;
        transform.rotation = copyFrom.rotation;
        targetMover.ResetTransform();
    }
}
