using UnityEngine;

/// <summary>
/// Turns this object about the vertical axis toward the target over a fixed time, starting a new
/// turn only once the previous one has finished.
/// </summary>
public class BodyRotate : MonoBehaviour
{
    public HeroController heroController;

    // Components and Caches
    public Transform target;

    // Member fields
    private Quaternion startRotation;
    private Quaternion endRotation;
    private float rotateDuration;
    private float elapsedTime;
    private bool isRotating;

    public float angleDetect;
    public float turnTime; // Time in seconds for the rotation

    // Use this for initialization
    void Start()
    {
        // Target is read once here; a later change of the helper's target is not followed by this
        // component.
        target = heroController.targetHelper.target;
    }

    void StartRotateTowardsNewTarget(Quaternion startRotation, Quaternion endRotation, float duration)
    {
        this.startRotation = startRotation;
        this.endRotation = endRotation;
        this.rotateDuration = duration;
        this.elapsedTime = 0f;
        this.isRotating = true;
    }

    void UpdateRotation()
    {
        // A turnTime of zero ends the turn before any rotation is applied, so the body never
        // turns.
        if (elapsedTime >= rotateDuration)
        {
            isRotating = false; // Stop rotating
            return;
        }

        elapsedTime += Time.deltaTime;
        // Progress runs from the rotation captured at the start, so the turn takes turnTime
        // seconds whatever its angle, e.g. 0.5 s for both 10 and 170 degrees.
        float interpolationFactor = Mathf.Clamp01(elapsedTime / rotateDuration);
        transform.rotation = Quaternion.Lerp(startRotation, endRotation, interpolationFactor);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 directionToTarget = (target.position - transform.position);
        // Flattening the direction keeps the body upright; only yaw toward the target is produced.
        directionToTarget.y = 0;

        // Calculate the angle between the object's forward direction and the direction to the target
        float targetAngle = Vector3.Angle(transform.forward, directionToTarget);

        // Only start rotating towards the new target if the angle difference is greater than angleDetect and not currently rotating
        if (!isRotating && targetAngle >= angleDetect)
        {
            // While a turn is running, target movement is ignored until it completes, so the body
            // can trail a fast target.
            StartRotateTowardsNewTarget(transform.rotation, Quaternion.LookRotation(directionToTarget), turnTime);
        }

        UpdateRotation();
    }
}
