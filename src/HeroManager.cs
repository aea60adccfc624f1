using System.Collections.Generic;
using UnityEngine;

public class HeroManager : MonoBehaviour
{
    public static HeroManager Instance;
    public ForwardWall forwardWall;
    public GameUnit allyMech;
    public List<Ally> allies = new List<Ally>();

    void Awake()
    {
        Instance = this;
    }

    public GameUnit GetRandomAliveTarget()
    {
        return null;
    }

    // Each hero already in the team adds this much to the new hero's price.
    public double newHeroPricePerAlly = 100;

    public double GetNewHeroPrice()
    {
        return newHeroPricePerAlly * allies.Count;
    }
}
