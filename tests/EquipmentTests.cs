/*
 * Drives the equipment panel through EquipmentScene. Each test builds a scene and opens the panel
 * in weapon or armor mode. It then acts on the panel and checks the listed rows, the worn item,
 * the bag and sell texts and the inventory. S.Listed gives the row order, with empty padding slots
 * shown as _, and S.Worn names what the current ally wears.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Mode = EquipPanel.EquipPaneMode;
using S = EquipmentScene;

public class EquipmentTests
{
    /// <summary>
    /// Counts OnEnable calls on the toast box, so a test can see that a later toast re-enables the
    /// box instead of only changing its text.
    /// </summary>
    class EnableCounter : MonoBehaviour
    {
        public int count;
        void OnEnable() => count++;
    }

    /// <summary>
    /// Builds a fresh scene before opening, so every test starts from the same inventory.
    /// </summary>
    static EquipPanel Open(Mode mode)
    {
        var panel = S.Build();
        S.Open(panel, mode);
        return panel;
    }

    [Fact]
    public void ListsUnwornWeaponsBestFirstPaddedAndSized()
    {
        var panel = Open(Mode.Weapon);
        Assert.Equal("minigun sniper shotgun rifle smg", S.Listed(panel));
        Assert.Equal("minigun", panel.equipPanelItemInstances[0].itemImg.sprite.name);
        Assert.Equal("pistol", S.Worn(panel));
        Assert.Equal(150, ((RectTransform)panel.container).sizeDelta.y);
        // Reopening three more times must still leave five rows and nothing at the scene root, so
        // repeated opens replace rows instead of piling them up.
        for (int i = 0; i < 3; i++)
        {
            S.Open(panel, Mode.Weapon);
        }
        Assert.Equal(5, panel.container.childCount);
        Assert.Equal(0, S.LeftAtRoot());
    }

    [Fact]
    public void BagAndSellTextsShowUnwornItems()
    {
        var panel = Open(Mode.Weapon);
        Assert.Equal("Bag: 8 / 30", panel.bagtext.text);
        // This is the same total that SellUnused pays in the next test, 2472 gold, shortened to
        // $2.47K.
        Assert.Equal("Sell Extra\n$2.47K\n", panel.selltext.text);
    }

    [Fact]
    public void SellUnusedPaysAndRemovesOnlyUnwornOfTheMode()
    {
        var panel = Open(Mode.Weapon);
        // Cleared first, so the later True proves that SellUnused raised the flag.
        BagPanel.needRefresh = false;
        panel.SellUnused();
        Host.Frame();
        Assert.Equal(2472, GameController.Instance.currentGold);
        // Only the worn pistol is left and the two armor slots are untouched, because the sale
        // covers only unworn items of the open mode; the bag count falls from 8 to 3 as the five
        // listed weapons go.
        Assert.Equal("pistol", Assert.Single(ItemManager.Instance.weaponInventory).ItemKey);
        Assert.Equal(0, ItemManager.Instance.GetBagUsedWeaponSpace());
        Assert.Equal(2, ItemManager.Instance.GetBagUsedArmorSpace());
        Assert.True(BagPanel.needRefresh);
        Assert.Equal("_ _ _ _", S.Listed(panel));
        Assert.Equal("Bag: 3 / 30", panel.bagtext.text);
        Assert.Equal("Sell Extra\n$0\n", panel.selltext.text);
    }

    [Fact]
    public void ToastShowsLatestMessageAndRestartsTheBox()
    {
        var panel = Open(Mode.Weapon);
        var counter = panel.toastbox.AddComponent<EnableCounter>();
        // With two toasts in one frame, only the latest text and color are shown.
        EquipPanel.Toast("first", Color.red);
        EquipPanel.Toast("second", Color.green);
        Host.Frame();
        Assert.Equal("second", panel.toasttxt.text);
        Assert.Equal(Color.green, panel.toasttxt.color);
        EquipPanel.Toast("third", Color.red);
        Host.Frame();
        Assert.Equal(2, counter.count);
        Assert.True(panel.toastbox.activeSelf);
    }

    [Fact]
    public void DoEquipWearsItemAndReturnsReplacedToBag()
    {
        var panel = Open(Mode.Weapon);
        var minigun = panel.equipPanelItemInstances[0].attachedItem;
        panel.equipPanelItemInstances[0].DoEquip();
        Host.Frame();
        Assert.Same(minigun, HeroManager.Instance.allies[0].currentWeapon);
        Assert.Equal(0, minigun.ownerIndex);
        // An ownerIndex of -1 marks the replaced pistol as back in the bag, and it rejoins the
        // list last.
        Assert.Equal(-1, ItemManager.Instance.weaponInventory.First(w => w.ItemKey == "pistol").ownerIndex);
        Assert.Equal("sniper shotgun rifle smg pistol", S.Listed(panel));
        Assert.Equal("minigun", S.Worn(panel));
    }

    [Fact]
    public void ArmorSortsByBlockAndEquipOnBareSecondAllyUsesItsIndex()
    {
        var panel = Open(Mode.Armor);
        Assert.Equal("plate vest _ _", S.Listed(panel));
        Assert.Equal("none", S.Worn(panel));
        Assert.Equal(0, ((RectTransform)panel.container).sizeDelta.y);
        var second = Host.Make("Ally2", null, true, typeof(Ally)).GetComponent<Ally>();
        HeroManager.Instance.allies.Add(second);
        EquipPanel.currentAlly = second;
        // Row 1 is the vest, and it takes ownerIndex 1, the second ally's place in allies.
        panel.equipPanelItemInstances[1].DoEquip();
        Host.Frame();
        Assert.Equal("vest", second.currentArmor.ItemKey);
        Assert.Equal(1, second.currentArmor.ownerIndex);
        Assert.Equal("plate _ _ _", S.Listed(panel));
        Assert.Equal("vest", S.Worn(panel));
    }

    [Fact]
    public void RelistsWhenFocusReturnsOnly()
    {
        var panel = Open(Mode.Weapon);
        ItemManager.Instance.weaponInventory.Add(new Weapon { ItemKey = "laser", DPSADD = 100 });
        // Losing focus must not relist the panel, so the laser added above stays hidden until
        // focus returns.
        Host.Focus(false);
        Host.Frame();
        Assert.Equal("minigun sniper shotgun rifle smg", S.Listed(panel));
        Host.Focus(true);
        Host.Frame();
        Assert.Equal("minigun sniper laser shotgun rifle smg", S.Listed(panel));
        Assert.Equal(300, ((RectTransform)panel.container).sizeDelta.y);
    }
}
