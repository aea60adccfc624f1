/// <summary>
/// An item in the bag; ownerIndex is the index of the ally wearing it, -1 when none does.
/// </summary>
[System.Serializable]
public class InventoryItem
{
    public string ItemKey;
    public int ownerIndex = -1;
}

[System.Serializable]
public class Weapon : InventoryItem
{
    public double DPSADD;
}

[System.Serializable]
public class Armor : InventoryItem
{
    public double DMGBLOCK;
}

[System.Serializable]
public class Helmet : InventoryItem
{
    public double DMGBLOCK;
}
