/*
 * Moves a point toward a goal while turning an origin to face it. Setting newTarget pushes the
 * goal out to at least minimumDistance on the origin's plane, stores the start and end positions
 * and a level end rotation, and zeroes the timer. Each frame the origin turns toward that rotation
 * and the height moves toward the goal. Only when both are within tolerance does the point slide
 * toward the goal.
 */
using UnityEngine;

namespace WellaVik
{
    static public class Util
    {
        /// <summary>
        /// Returns false and logs the comment when the object is null; otherwise returns true.
        /// </summary>
        public static bool DebugNull(GameObject objToCheck, string comment)
        {
            if (objToCheck == null)
            {
                Debug.LogError("Debug Null: " + comment);
                return false;
            }
            return true;
        }
    }
}

public class TargetMover : MonoBehaviour {

    public Transform origin;
    public float minimumDistance;

    public float SPEED_ROTATE;
    public float SPEED_HEIGHT_ADJUST;
    public Vector3 INITIAL_OFFSET;

    public float JOURNEY_TIME = 1f;
    float timer;

    Vector3 startPos;
    Vector3 endPos;
    Quaternion quatEnd;

    Quaternion startRot = Quaternion.identity;


    [Header("Debug View")]
    [SerializeField]Vector3 newTarget_;
    public Vector3 newTarget
    {
        get
        {
            return newTarget_;
        }
        set
        {
            //Constrain distance before setting the target.
            var originToDest = value - origin.position;
            // Removing the part along origin.up means only distance across the plane counts toward
            // minimumDistance.
            var flatOffset = Vector3.ProjectOnPlane(originToDest, origin.up);

            var distance = flatOffset.magnitude;

            var cushion = minimumDistance - distance;

            // Example: minimumDistance 2 and a flat distance of 0.5 give a cushion of 1.5, which
            // moves the goal out to 2. A zero flat offset normalizes to zero, so it is not moved.
            if (cushion > 0) {
                //Limit the range targeted so it can't go below the minimumDistance:
                //the target destination distance is increased by
                //how much less said length is than the minimumDistance.
                value = value + (flatOffset.normalized * cushion);
            }

            // Assigning the same clamped goal again does not restart the timer or the rotations.
            if (value == newTarget_)
            {
                return;
            }

            newTarget_ = value;

            timer = 0f;

            startPos = transform.position;
            // This reads back through the getter, so it gets the clamped value.
            endPos = newTarget;

            startRot = origin.rotation;

            // Zeroing world y keeps the end rotation level, so it only turns around the origin's
            // up axis.
            var targetVector = endPos - origin.position; targetVector.y = 0;
            quatEnd = Quaternion.LookRotation(targetVector.normalized, origin.up);
        }
    }

    void Awake() {

    }
	
	public void ResetTransform() {
        transform.localPosition = INITIAL_OFFSET;
        // The goal becomes the spot the point now holds, unless the minimum distance pushes it
        // out.
        newTarget = transform.position;
    }
    void OnEnable (){

    }

    void Start () {
    }

    public bool IsPointingGunAtTarget() {
        // Within 1 unit of height and 2 degrees of rotation counts as aimed.
        if(Mathf.Abs(transform.position.y - endPos.y) <= 1 && Quaternion.Angle(origin.rotation, quatEnd) <= 2) {
            return true;
        }
        return false;
    }

    void UpdateRotation () {
        // The turn is capped at SPEED_ROTATE degrees per second.
        origin.rotation = Quaternion.RotateTowards(origin.rotation, quatEnd, SPEED_ROTATE * Time.deltaTime);

        //Move up or down to meet the spot
        float step = Mathf.MoveTowards(transform.position.y, endPos.y, SPEED_HEIGHT_ADJUST * Time.deltaTime);
        transform.position = new Vector3(transform.position.x, step, transform.position.z);

            //Do the next logic after it finishes. 
            if (IsPointingGunAtTarget()) {
                //Move to the end pos.
                timer += Time.deltaTime;
                // Lerp starts from the current position each frame, so the motion eases. With
                // JOURNEY_TIME 1 and 0.5 seconds spent, the point covers half the remaining gap,
                // and it reaches endPos once progress hits 1.
                float progress = Mathf.Clamp01(timer / JOURNEY_TIME);
                transform.position = Vector3.Lerp(transform.position, endPos, progress);
            }
            else {
                // Losing aim starts the slide again from zero progress.
                timer = 0f;
            }

    }

    void Update () {

        UpdateRotation();

    }//End of Update

}//End of Class
