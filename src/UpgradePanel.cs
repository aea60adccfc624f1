/*
 * One upgrade's button: the price is costPerLevel × level, so 50 at level 1 and 150 at level 3,
 * and the level rises only when SpendGold succeeds.
 */
using UnityEngine;

public class UpgradePanel : MonoBehaviour
{
    public UpgradeData upgradedata;

    public double GetUpgradeCost()
    {
        return upgradedata.costPerLevel * upgradedata.level;
    }

    public void ClickUpgrade()
    {
        if (GameController.Instance.SpendGold(GetUpgradeCost()))
        {
            upgradedata.level++;
        }
    }
}

[System.Serializable]
public class UpgradeData
{
    public string Key;
    public int level = 1;
    public double costPerLevel = 50;
}
