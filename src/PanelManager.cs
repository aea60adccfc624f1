/*
 * Holds the game's UI panel references and switches the four bottom panels through OpenBottom. It
 * also scrolls panels back to the top, hands out panel references, and finds the highest active
 * clicker panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelManager : MonoBehaviour
{
    public HeroPanel heroPanel;
    public ItemCombiner itemCombiner;
    public OutfitPanel outfitPanel;
    public EquipPanel equipPanel;
    // The bottom panels are the bag, the team (heroPanel), the upgrades and the shop; one is open at a time.
    public BagPanel bagPanel;
    public GameObject upgradesPanel;
    public GameObject shopPanel;
    // The clicker panels, lowest first.
    public List<GameObject> clickerPanels = new List<GameObject>();

    public void OpenBagPanel()
    {
        OpenBottom(bagPanel.gameObject);
    }

    public void OpenTeamPanel()
    {
        OpenBottom(heroPanel.gameObject);
    }

    public void OpenUpgradesPanel()
    {
        OpenBottom(upgradesPanel);
    }

    public void OpenShopPanel()
    {
        OpenBottom(shopPanel);
    }

    void OpenBottom(GameObject panel)
    {
        // Closing all first is what keeps a single bottom panel open; asking for the one already
        // open leaves it open.
        MinimizeBottom();
        panel.SetActive(true);
    }

    public void MinimizeBottom()
    {
        bagPanel.gameObject.SetActive(false);
        heroPanel.gameObject.SetActive(false);
        upgradesPanel.SetActive(false);
        shopPanel.SetActive(false);
    }

    // A scrolling panel carries its ScrollRect; 1 is the top.
    public void TeamPanelScrollToTop()
    {
        heroPanel.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }

    public void UpgradePanelScrollToTop()
    {
        upgradesPanel.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }

    public void ShopPanelScrollToTop()
    {
        shopPanel.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }

    public BagPanel GetBagPanel()
    {
        return bagPanel;
    }

    public OutfitPanel GetOutfitPanel()
    {
        return outfitPanel;
    }

    public EquipPanel GetEquipPanel()
    {
        return equipPanel;
    }

    public GameObject GetTopClickerPanel()
    {
        // FindLast scans from the end, so the highest active panel wins; null when none is active
        // or the list is empty.
        return clickerPanels.FindLast(p => p.activeInHierarchy);
    }
}
