using System.Collections.Generic;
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

    public double CalcSellGold(EquipPanel.EquipPaneMode mode)
    {
        return 0;
    }

    public int GetBagUsedSpace()
    {
        return 0;
    }

    public int GetBagUsedWeaponSpace()
    {
        return 0;
    }

    public int GetBagUsedArmorSpace()
    {
        return 0;
    }

    public int GetBagUsedHelmetSpace()
    {
        return 0;
    }

    public void SpawnRandomItem(int wave, float delay, bool show)
    {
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
