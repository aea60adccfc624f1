/*
 * Exposes the scene's movement direction and its cling points through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEnvironment : MonoBehaviour
{
    public static GameEnvironment Instance;
    public Vector3 movementDir = Vector3.forward;
    public List<ClingPoint> clingPoints = new List<ClingPoint>();

    void Awake()
    {
        Instance = this;
    }

    public Vector3 GetMovementDir()
    {
        return movementDir;
    }

    public ClingPoint GetAvailableClingPoint(Vector3 position)
    {
        ClingPoint nearest = null;
        foreach (ClingPoint point in clingPoints)
        {
            // A point is free while its user is null; among free points the closest wins, the
            // earlier one on a tie, and null comes back when none is free.
            if (point.user == null && (nearest == null || Vector3.Distance(point.transform.position, position) < Vector3.Distance(nearest.transform.position, position)))
            {
                nearest = point;
            }
        }
        return nearest;
    }
}
