using UnityEngine;

/// <summary>
/// The outfit window of EquipPanel.currentAlly; it opens the equip panel on one kind of item.
/// </summary>
public class OutfitPanel : MonoBehaviour
{
    public EquipPanel equipPanel;

    public void OpenWeaponEquipPanel()
    {
        OpenEquipPanel(EquipPanel.EquipPaneMode.Weapon);
    }

    public void OpenArmorEquipPanel()
    {
        OpenEquipPanel(EquipPanel.EquipPaneMode.Armor);
    }

    public void OpenHelmetEquipPanel()
    {
        OpenEquipPanel(EquipPanel.EquipPaneMode.Helmet);
    }

    void OpenEquipPanel(EquipPanel.EquipPaneMode mode)
    {
        EquipPanel.EquipMode = mode;
        equipPanel.gameObject.SetActive(true);
    }

    public void CloseEquipPanel()
    {
        equipPanel.gameObject.SetActive(false);
    }

    public void CloseOutfitWindow()
    {
        gameObject.SetActive(false);
    }
}
