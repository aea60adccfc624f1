using System.Collections.Generic;
using UnityEngine;

public class HeroPanel : MonoBehaviour
{
    public List<HeroPanelItem> heroPanelItemInstances = new List<HeroPanelItem>();
    public AddNewHeroPanelItem addNewHeroPanelInstance;
}
