using UnityEngine;

public class HoverBar : MonoBehaviour
{
    public float value;
    public float maxvalue;

    public void Reset()
    {
    }
}
