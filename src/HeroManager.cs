using System.Collections.Generic;
using UnityEngine;

public class HeroManager : MonoBehaviour
{
    public static HeroManager Instance;
    public ForwardWall forwardWall;
    public GameUnit allyMech;
    public List<Ally> allies = new List<Ally>();
    // Each hero already in the team adds this much to the new hero's price.
    public double newHeroPricePerAlly = 100;

    void Awake()
    {
        Instance = this;
    }

    public GameUnit GetRandomAliveTarget()
    {
        List<Ally> alive = allies.FindAll(a => a.GetHP() > 0);
        return alive.Count == 0 ? null : alive[Random.Range(0, alive.Count)];
    }

    public double GetNewHeroPrice()
    {
        return newHeroPricePerAlly * allies.Count;
    }
}
