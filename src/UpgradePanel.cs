using UnityEngine;

public class UpgradePanel : MonoBehaviour
{
    public UpgradeData upgradedata;

    public double GetUpgradeCost() { return 0; }
    public void ClickUpgrade() { }
}

[System.Serializable]
public class UpgradeData
{
    public string Key;
}
