using UnityEngine;

public class GameEnvironment : MonoBehaviour
{
    public static GameEnvironment Instance;

    void Awake()
    {
        Instance = this;
    }

    public Vector3 GetMovementDir()
    {
        return Vector3.zero;
    }

    public ClingPoint GetAvailableClingPoint(Vector3 position)
    {
        return null;
    }
}
