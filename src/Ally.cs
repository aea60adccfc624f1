public class Ally : GameUnit
{
    public Weapon currentWeapon;
    public Armor currentArmor;
    public Helmet currentHelmet;

    public double GetUpgradeCost()
    {
        return 0;
    }
}
