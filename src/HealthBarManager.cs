using UnityEngine;

public class HealthBarManager : MonoBehaviour
{
    public static HealthBarManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public HoverBar MakeHealthBar(Transform target)
    {
        return null;
    }
}
