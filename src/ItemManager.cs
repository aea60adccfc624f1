/*
 * Keeps the three gear inventories, which hold worn and unworn items alike; an ownerIndex of -1
 * marks an item as in the bag, and only those count toward bag space and sale value.
 * SpawnRandomItem adds one new item per call and raises BagPanel.needRefresh.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public static ItemManager Instance;
    public List<Weapon> weaponInventory = new List<Weapon>();
    public List<Armor> armorInventory = new List<Armor>();
    public List<Helmet> helmetInventory = new List<Helmet>();
    public int inventorylimit = 20;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// An unworn item sells for its stat: a weapon for its DPSADD, armor and helmets for their DMGBLOCK.
    /// </summary>
    public double CalcSellGold(EquipPanel.EquipPaneMode mode)
    {
        switch (mode)
        {
            case EquipPanel.EquipPaneMode.Weapon:
                // Example: unworn weapons with DPSADD 3 and 5 sell for 8, worn ones add nothing,
                // and no unworn weapons gives 0.
                return weaponInventory.Where(c => c.ownerIndex == -1).Sum(c => c.DPSADD);
            case EquipPanel.EquipPaneMode.Armor:
                return armorInventory.Where(c => c.ownerIndex == -1).Sum(c => c.DMGBLOCK);
            // Any mode other than Weapon or Armor sells helmets.
            default:
                return helmetInventory.Where(c => c.ownerIndex == -1).Sum(c => c.DMGBLOCK);
        }
    }

    public int GetBagUsedSpace()
    {
        return GetBagUsedWeaponSpace() + GetBagUsedArmorSpace() + GetBagUsedHelmetSpace();
    }

    public int GetBagUsedWeaponSpace()
    {
        return weaponInventory.Count(c => c.ownerIndex == -1);
    }

    public int GetBagUsedArmorSpace()
    {
        return armorInventory.Count(c => c.ownerIndex == -1);
    }

    public int GetBagUsedHelmetSpace()
    {
        return helmetInventory.Count(c => c.ownerIndex == -1);
    }

    public void SpawnRandomItem(int wave, float delay, bool show)
    {
        // Integer Random.Range excludes the maximum, so 0, 1 and 2 are equally likely; the wave
        // number becomes the new item's stat.
        switch (Random.Range(0, 3))
        {
            case 0:
                weaponInventory.Add(new Weapon { ItemKey = "Weapon", DPSADD = wave });
                break;
            case 1:
                armorInventory.Add(new Armor { ItemKey = "Armor", DMGBLOCK = wave });
                break;
            default:
                helmetInventory.Add(new Helmet { ItemKey = "Helmet", DMGBLOCK = wave });
                break;
        }
        BagPanel.needRefresh = true;
    }
}
