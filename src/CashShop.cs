using UnityEngine;

public class CashShop : MonoBehaviour
{
    public static CashShop Instance;
    public double diamondsPerExchange = 10;
    public double goldPerExchange = 1000;

    void Awake()
    {
        Instance = this;
    }

    // Does not refuse a short balance: the diamonds may go below 0.
    public void requestExchangeForCoins()
    {
        GameController.Instance.currentDia -= diamondsPerExchange;
        GameController.Instance.currentGold += goldPerExchange;
    }
}
