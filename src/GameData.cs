/*
 * Holds the per-round tuning numbers in one serializable RoundData, so they can be edited in the
 * inspector, and exposes them through the static Instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// The game's tuning values.
/// </summary>
public class GameData : MonoBehaviour
{
    public static GameData Instance;
    public RoundData rounddata = new RoundData();

    void Awake()
    {
        Instance = this;
    }
}

[System.Serializable]
public class RoundData
{
    public float ZombieWalkSpeed = 1.5f;
    public float ZombieWalkAcceleration = 8f;
    public double ZombieHP = 100;
    public double ZombieReward = 10;
    public double ZombieBossMultiplier = 10;
    public double ZombieDPS = 5;
    public float DropChance = 0.1f;
}
