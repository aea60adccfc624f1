using UnityEngine;

public class OutfitPanel : MonoBehaviour
{
    public void OpenWeaponEquipPanel() { }
    public void OpenArmorEquipPanel() { }
    public void OpenHelmetEquipPanel() { }
    public void CloseEquipPanel() { }
    public void CloseOutfitWindow() { }
}
