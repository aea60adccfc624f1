/*
 * Runs when an item in the equip list is chosen, swapping it into the matching slot of the ally
 * EquipPanel holds and marking EquipPanel for a reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipPanelItem : MonoBehaviour
{
    public InventoryItem attachedItem;
    public Image itemImg;

    /// <summary>
    /// Puts the item on EquipPanel.currentAlly; the item it replaces goes back to the bag.
    /// </summary>
    public void DoEquip()
    {
        Ally ally = EquipPanel.currentAlly;
        InventoryItem old;
        // Anything that is neither Weapon nor Armor goes to the helmet slot, and the cast throws
        // InvalidCastException for any other type.
        if (attachedItem is Weapon)
        {
            old = ally.currentWeapon;
            ally.currentWeapon = (Weapon)attachedItem;
        }
        else if (attachedItem is Armor)
        {
            old = ally.currentArmor;
            ally.currentArmor = (Armor)attachedItem;
        }
        else
        {
            old = ally.currentHelmet;
            ally.currentHelmet = (Helmet)attachedItem;
        }
        if (old != null)
        {
            old.ownerIndex = -1;
        }
        // ownerIndex is the ally's position in HeroManager.allies; -1, which IndexOf also returns
        // for an unlisted ally, marks the item as back in the bag.
        attachedItem.ownerIndex = HeroManager.Instance.allies.IndexOf(ally);
        EquipPanel.needReset = true;
    }
}
