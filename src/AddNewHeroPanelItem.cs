using UnityEngine;

public class AddNewHeroPanelItem : MonoBehaviour
{
    public GameObject allyPrefab;

    public void BuyHero()
    {
        double price = HeroManager.Instance.GetNewHeroPrice();
        if (GameController.Instance.currentGold < price)
        {
            return;
        }
        GameController.Instance.currentGold -= price;
        var ally = Instantiate(allyPrefab).GetComponent<Ally>();
        HeroManager.Instance.allies.Add(ally);
        GetComponentInParent<HeroPanel>().AddHeroPanelItem(ally);
    }
}
