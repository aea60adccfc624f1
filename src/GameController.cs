using UnityEngine;

/// <summary>
/// Holds the player's balances, the wave and the game mode.
/// </summary>
public class GameController : MonoBehaviour
{
    public enum GameMode
    {
        NORMAL,
        CHASE,
    }

    public static GameController Instance;
    public static GameMode gameMode = GameMode.NORMAL;

    public double currentGold;
    public double currentDia;
    public int currentWave = 1;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Spends the amount when the gold covers it; a short balance buys nothing.
    /// </summary>
    public bool SpendGold(double amount)
    {
        if (currentGold < amount)
        {
            return false;
        }
        currentGold -= amount;
        return true;
    }
}
