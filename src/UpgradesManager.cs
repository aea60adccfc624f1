/*
 * Lists the upgrade panels and exposes them through the static Instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradesManager : MonoBehaviour
{
    public static UpgradesManager Instance;
    public List<UpgradePanel> upgradePanels = new List<UpgradePanel>();

    void Awake()
    {
        Instance = this;
    }
}
