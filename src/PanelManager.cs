using System.Collections.Generic;
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public HeroPanel heroPanel;
    public ItemCombiner itemCombiner;
    public OutfitPanel outfitPanel;
    public EquipPanel equipPanel;
    // The clicker panels, lowest first.
    public List<GameObject> clickerPanels = new List<GameObject>();

    public void OpenBagPanel() { }
    public void OpenTeamPanel() { }
    public void OpenUpgradesPanel() { }
    public void OpenShopPanel() { }
    public void MinimizeBottom() { }
    public void TeamPanelScrollToTop() { }
    public void UpgradePanelScrollToTop() { }
    public void ShopPanelScrollToTop() { }
    public BagPanel GetBagPanel() { return null; }
    public OutfitPanel GetOutfitPanel() { return null; }
    public EquipPanel GetEquipPanel() { return null; }

    public GameObject GetTopClickerPanel()
    {
        return clickerPanels.FindLast(p => p.activeInHierarchy);
    }
}
