/// <summary>
/// A unit with three gear slots whose upgrade cost is upgradeCostPerLevel times level, for example
/// 10 × 3 = 30 at level 3.
/// </summary>
public class Ally : GameUnit
{
    public Weapon currentWeapon;
    public Armor currentArmor;
    public Helmet currentHelmet;
    public int level = 1;
    public double upgradeCostPerLevel = 10;

    public double GetUpgradeCost()
    {
        return upgradeCostPerLevel * level;
    }
}
