using UnityEngine;

public class CashShop : MonoBehaviour
{
    public static CashShop Instance;

    void Awake()
    {
        Instance = this;
    }

    public void requestExchangeForCoins() { }
}
