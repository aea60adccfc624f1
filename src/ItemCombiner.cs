using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemCombiner : MonoBehaviour
{
    // Carries an EquipPanelItem holding the last combined item.
    public GameObject quickequipbtn;
    // How many unworn items of one kind a combine merges.
    public int itemsPerCombine = 3;

    /// <summary>
    /// Each combine merges the weakest unworn items of the first kind (weapon, armor, helmet) that
    /// has enough of them into one item with their stats summed, and offers it for quick equip.
    /// </summary>
    public void DoCombine(int count)
    {
        var items = ItemManager.Instance;
        for (int i = 0; i < count; i++)
        {
            InventoryItem made = Merge(items.weaponInventory, w => w.DPSADD, (w, s) => w.DPSADD = s)
                ?? Merge(items.armorInventory, a => a.DMGBLOCK, (a, s) => a.DMGBLOCK = s)
                ?? Merge(items.helmetInventory, h => h.DMGBLOCK, (h, s) => h.DMGBLOCK = s);
            if (made == null)
            {
                return;
            }
            quickequipbtn.GetComponent<EquipPanelItem>().attachedItem = made;
            quickequipbtn.SetActive(true);
        }
    }

    InventoryItem Merge<T>(List<T> inventory, Func<T, double> stat, Action<T, double> setStat) where T : InventoryItem, new()
    {
        var parts = inventory.Where(c => c.ownerIndex == -1).OrderBy(stat).Take(itemsPerCombine).ToList();
        if (parts.Count < itemsPerCombine)
        {
            return null;
        }
        inventory.RemoveAll(parts.Contains);
        // The result looks like the strongest of its parts.
        var made = new T { ItemKey = parts.Last().ItemKey };
        setStat(made, parts.Sum(stat));
        inventory.Add(made);
        return made;
    }

    /// <summary>
    /// The first ally wears the combined item.
    /// </summary>
    public void QuickEquip()
    {
        EquipPanel.currentAlly = HeroManager.Instance.allies[0];
        quickequipbtn.GetComponent<EquipPanelItem>().DoEquip();
        quickequipbtn.SetActive(false);
    }

    public void CloseCombiner()
    {
        gameObject.SetActive(false);
    }
}
