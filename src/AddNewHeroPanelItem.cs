using UnityEngine;

public class AddNewHeroPanelItem : MonoBehaviour
{
    public void BuyHero() { }
}
