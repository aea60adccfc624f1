/*
 * Creates a HoverBar under this object for each target it is given and points the bar at that
 * target.
 */
using UnityEngine;

public class HealthBarManager : MonoBehaviour
{
    public static HealthBarManager Instance;
    public HoverBar barPrefab;

    void Awake()
    {
        Instance = this;
    }

    public HoverBar MakeHealthBar(Transform target)
    {
        HoverBar bar = Instantiate(barPrefab, transform);
        bar.target = target;
        return bar;
    }
}
