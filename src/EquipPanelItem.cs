using UnityEngine;
using UnityEngine.UI;

public class EquipPanelItem : MonoBehaviour
{
    public InventoryItem attachedItem;
    public Image itemImg;

    public void DoEquip()
    {
    }
}
