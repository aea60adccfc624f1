/*
 * Buys a hero: only if SpendGold accepts the current price is the ally created, added to
 * HeroManager's allies and given a panel item.
 */
using UnityEngine;

public class AddNewHeroPanelItem : MonoBehaviour
{
    public GameObject allyPrefab;

    public void BuyHero()
    {
        if (!GameController.Instance.SpendGold(HeroManager.Instance.GetNewHeroPrice()))
        {
            return;
        }
        var ally = Instantiate(allyPrefab).GetComponent<Ally>();
        HeroManager.Instance.allies.Add(ally);
        GetComponentInParent<HeroPanel>().AddHeroPanelItem(ally);
    }
}
