/*
 * Runs each teaching state from TeachingScene to its end and checks what it changed: items
 * combined and equipped, heroes recruited, upgrades, gold and diamonds. S.Build starts the named
 * state, and S.Run advances it and returns the screens it showed. S.Bag and S.Allies describe the
 * inventory and the team as text.
 */
using System.Linq;
using IdleZombieTutorial;
using UnityEngine;
using Xunit;
using S = TeachingScene;

public class TeachingTests
{
    static GameController G => GameController.Instance;
    static Ally First => HeroManager.Instance.allies[0];

    /// <summary>
    /// A finished tutorial sets its done flag and stores Tutorial_&lt;flag&gt;Done as 1 in
    /// PlayerPrefs. It also leaves the machine with no state, closes all panels and restores normal
    /// time.
    /// </summary>
    static void AssertFinished(TutorialScene.Rig r, bool done, string flag)
    {
        Assert.True(done);
        Assert.Equal(1, PlayerPrefs.GetInt($"Tutorial_{flag}Done"));
        Assert.Null(r.machine.enabledState);
        Assert.Equal("", S.Open(r.panels));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Combine_MergesTheThreeWeakestWeaponsAndTheFirstAllyWearsTheResult()
    {
        var r = S.Build(typeof(StateTeachCombine));
        Assert.Contains("TeachCombine5", S.Run(r));
        // The merged result is worn by ally 0, and the merged weapons are gone from the bag while
        // the stronger ones stay.
        Assert.Equal("shotgun72", S.Item(First.currentWeapon));
        Assert.Equal(0, First.currentWeapon.ownerIndex);
        Assert.Equal("pistol5 minigun1500 sniper900 vest8 plate30 cap3", S.Bag());
        AssertFinished(r, r.director.teachCombineDone, "TeachCombine");
    }

    [Fact]
    public void Combine_WithTooFewItemsToCombineClosesTheCombinerInsteadAndChangesNothing()
    {
        var r = S.Build(typeof(StateTeachCombine));
        // Removing four weapons from index 2 leaves too few to combine, so the close-instead
        // screen is shown and the team and bag stay as they were.
        ItemManager.Instance.weaponInventory.RemoveRange(2, 4);
        var shown = S.Run(r);
        Assert.Contains("TeachCombine5_CloseInstead", shown);
        Assert.DoesNotContain("TeachCombine5", shown);
        Assert.Equal("Ally L1 pistol5/-/-", S.Allies());
        Assert.Equal("rifle20 vest8 plate30 cap3", S.Bag());
        AssertFinished(r, r.director.teachCombineDone, "TeachCombine");
    }

    [Fact]
    public void Equipment_OpensTheTeamAtTheTopAndTheFirstHeroWearsTheBestWeapon()
    {
        var r = S.Build(typeof(StateTeachEquipment));
        Assert.Contains("TeachEquipWeapon", S.Run(r));
        // A verticalNormalizedPosition of 1 means the hero panel is scrolled to the top.
        Assert.Equal(1f, r.panels.heroPanel.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition);
        Assert.Equal("minigun1500", S.Item(First.currentWeapon));
        Assert.Contains("pistol5", S.Bag());
        AssertFinished(r, r.director.teachEquipmentDone, "TeachEquipment");
    }

    [Fact]
    public void Equipment_WithNoWeaponInTheBagTeachesArmor()
    {
        var r = S.Build(typeof(StateTeachEquipment));
        // Bag weapons are those with ownerIndex -1, so removing them leaves no weapon to teach and
        // the armor lesson runs instead.
        ItemManager.Instance.weaponInventory.RemoveAll(w => w.ownerIndex == -1);
        Assert.Contains("TeachEquipArmor", S.Run(r));
        Assert.Equal("Ally L1 pistol5/plate30/-", S.Allies());
    }

    [Fact]
    public void Recruit_TopsTheGoldUpToThePriceAndBuysAHeroWithItsPanelItem()
    {
        var r = S.Build(typeof(StateTeachRecruit));
        S.Run(r);
        // Gold is raised to the price and then spent, which leaves 0, and the hero panel lists one
        // item per ally in the same order.
        Assert.Equal(0, G.currentGold);
        Assert.Equal(2, HeroManager.Instance.allies.Count);
        Assert.Equal(HeroManager.Instance.allies, r.panels.heroPanel.heroPanelItemInstances.Select(i => i.attachedAlly));
        AssertFinished(r, r.director.teachRecruitDone, "TeachRecruit");
    }

    [Fact]
    public void Recruit_WithGoldAboveThePriceOnlySpendsThePrice()
    {
        var r = S.Build(typeof(StateTeachRecruit));
        G.currentGold = 250;
        S.Run(r);
        // 250 minus 150 shows that the recruit costs 100 and nothing more is taken.
        Assert.Equal(150, G.currentGold);
        Assert.Equal(2, HeroManager.Instance.allies.Count);
    }

    [Fact]
    public void Upgrade_TheFirstHeroGainsALevelForFree()
    {
        var r = S.Build(typeof(StateTeachUpgrade));
        S.Run(r);
        Assert.Equal(2, First.level);
        // Gold stays at 40, so the level costs nothing.
        Assert.Equal(40, G.currentGold);
        AssertFinished(r, r.director.introUpgradeDone, "TeachUpgrade");
    }

    [Fact]
    public void UpgradeWall_RaisesOnlyTheForwardWallForFree()
    {
        var r = S.Build(typeof(StateTeachUpgradeWall));
        S.Run(r);
        // Only the second panel, the forward wall, rises to level 2.
        Assert.Equal(new[] { 1, 2 }, UpgradesManager.Instance.upgradePanels.Select(u => u.upgradedata.level));
        Assert.Equal(40, G.currentGold);
        Assert.Equal(1f, r.panels.upgradesPanel.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition);
        AssertFinished(r, r.director.introUpgradeWallDone, "TeachUpgradeWall");
    }

    [Fact]
    public void UpgradeWall_WithoutAWallPanelLogsAnErrorAndStillFinishes()
    {
        var r = S.Build(typeof(StateTeachUpgradeWall));
        // Without the wall panel the lookup fails, the error is logged and the tutorial still
        // finishes.
        UpgradesManager.Instance.upgradePanels.RemoveAt(1);
        S.Run(r);
        Assert.Contains(Debug.messages, m => m.Contains("Unable to find forward Wall upgrade"));
        Assert.Equal(40, G.currentGold);
        AssertFinished(r, r.director.introUpgradeWallDone, "TeachUpgradeWall");
    }

    [Fact]
    public void UseIAP_ExchangesDiamondsForGoldAndClampsTheDiamondsAtZero()
    {
        var r = S.Build(typeof(StateTeachUseIAP));
        S.Run(r);
        // Diamonds do not go below zero; with 25 diamonds the exchange leaves 15, so it costs 10.
        Assert.Equal((1040.0, 0.0), (G.currentGold, G.currentDia));
        AssertFinished(r, r.director.teachIAPDone, "TeachIAP");
    }

    [Fact]
    public void UseIAP_KeepsTheDiamondsLeftWhenThereAreEnough()
    {
        var r = S.Build(typeof(StateTeachUseIAP));
        G.currentDia = 25;
        S.Run(r);
        Assert.Equal(15, G.currentDia);
    }

    [Fact]
    public void BottomPanels_OpeningOneClosesTheOthers()
    {
        var r = S.Build();
        r.panels.OpenBagPanel();
        r.panels.OpenShopPanel();
        // Opening the shop closes the bag opened just before it.
        Assert.Equal("ShopPanel@0.5", S.Open(r.panels));
    }
}
