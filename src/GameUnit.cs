using UnityEngine;

/// <summary>
/// A unit the zombies hit.
/// </summary>
public class GameUnit : MonoBehaviour
{
    public double maxhp = 100;
    protected double hp;

    void Awake()
    {
        hp = maxhp;
    }

    public double GetHP()
    {
        return hp;
    }

    public virtual void Damage(double amount)
    {
        hp -= amount;
    }
}
