/*
 * Keeps one HeroPanelItem per ally: Awake builds them for HeroManager's existing allies, so
 * HeroManager.Instance must exist first, and AddNewHeroPanelItem.BuyHero calls AddHeroPanelItem
 * for each ally it buys.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroPanel : MonoBehaviour
{
    public List<HeroPanelItem> heroPanelItemInstances = new List<HeroPanelItem>();
    public AddNewHeroPanelItem addNewHeroPanelInstance;
    public GameObject heroPanelItemPrefab;

    void Awake()
    {
        foreach (var ally in HeroManager.Instance.allies)
        {
            AddHeroPanelItem(ally);
        }
    }

    public void AddHeroPanelItem(Ally ally)
    {
        var item = Instantiate(heroPanelItemPrefab, transform).GetComponent<HeroPanelItem>();
        item.attachedAlly = ally;
        heroPanelItemInstances.Add(item);
    }
}
