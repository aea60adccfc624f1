using UnityEngine;

/// <summary>
/// A bar that stays over its target; value of maxvalue is shown filled.
/// </summary>
public class HoverBar : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 2.5f, 0);
    public float value;
    public float maxvalue;

    void LateUpdate()
    {
        transform.position = target.position + offset;
    }

    public void Reset()
    {
        value = maxvalue;
    }
}
