/*
 * One row per ally: the upgrade button raises the level only when SpendGold succeeds, and
 * OpenOutfitPanel stores the ally in EquipPanel.currentAlly before showing the outfit panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroPanelItem : MonoBehaviour
{
    public Ally attachedAlly;
    public Button upgBtn;

    void Awake()
    {
        upgBtn.onClick.AddListener(Upgrade);
    }

    void Upgrade()
    {
        if (GameController.Instance.SpendGold(attachedAlly.GetUpgradeCost()))
        {
            attachedAlly.level++;
        }
    }

    public void OpenOutfitPanel()
    {
        EquipPanel.currentAlly = attachedAlly;
        GetComponentInParent<PanelManager>().GetOutfitPanel().gameObject.SetActive(true);
    }
}
