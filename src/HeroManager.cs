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

    public double GetNewHeroPrice()
    {
        return 0;
    }
}
