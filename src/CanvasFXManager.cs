using UnityEngine;

public class CanvasFXManager : MonoBehaviour
{
    public static CanvasFXManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void CoinFX(Vector3 position)
    {
    }

    public void DmgFX(Vector3 position, double amount, bool isCrit)
    {
    }
}
