// Teaching scene: the six teaching steps (combine, equipment, recruit, upgrade, wall upgrade, shop)
// one after another in the director's state machine, with the panels they drive: the bag and its
// combiner, the team panel (hero items and the add-new entry) with the outfit and equip panels, the
// upgrades panel, the shop and the bottom bar's close button. The user taps each screen as it
// shows, then the close button the hint points at.
using System;
using System.Collections.Generic;
using System.Linq;
using IdleZombieTutorial;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class TeachingScene
{
    public static readonly string[] Screens = {
        "TeachCombine", "TeachCombine2", "TeachCombine3", "TeachCombine4", "TeachCombine5", "TeachCombine5_CloseInstead", "TeachCombine6_Close",
        "TeachEquip", "TeachEquip2", "TeachEquip3", "TeachEquipWeapon", "TeachEquipArmor", "TeachEquipHelmet", "TeachEquip4",
        "TeachEquip5_Close", "TeachEquip6_Close", "TeachEquip7_ClosePanel",
        "TeachRecruit", "TeachRecruit2", "TeachRecruit3", "TeachRecruit4_ClosePanel",
        "TeachUpgrade", "TeachUpgrade2", "TeachUpgrade3", "TeachUpgrade4", "TeachUpgrade5_ClosePanel",
        "TeachUpgradeWall_Story_1", "TeachUpgradeWall_Story_2", "TeachUpgradeWall_ClickUpgrade_3", "TeachUpgradeWall_ClickWall_4", "TeachUpgradeWall_ClosePanel",
        "TeachBuyIAP", "TeachBuyIAP2", "TeachBuyIAP3", "TeachBuyIAP4_ClosePanel" };

    static readonly string[] Flags = { "TeachCombine", "TeachEquipment", "TeachRecruit", "TeachUpgrade", "TeachUpgradeWall", "TeachIAP" };

    public static TutorialScene.Rig Build() => Build(typeof(StateTeachCombine), typeof(StateTeachEquipment), typeof(StateTeachRecruit),
        typeof(StateTeachUpgrade), typeof(StateTeachUpgradeWall), typeof(StateTeachUseIAP));

    /// <summary>The scene with these steps in its state machine; 40 gold and 5 diamonds, the bag and ally of the
    /// equipment scene, every scrolling panel halfway down.</summary>
    public static TutorialScene.Rig Build(params Type[] steps)
    {
        var r = TutorialScene.Compose(Screens, steps);
        var p = r.panels;
        var managers = Host.Make("Managers", r.root, false, typeof(UpgradesManager), typeof(CashShop));
        EquipmentScene.Stock(managers);

        p.bagPanel = Host.Make("BagPanel", p.gameObject, false, typeof(BagPanel)).GetComponent<BagPanel>();
        var combiner = p.itemCombiner;
        combiner.quickequipbtn = Host.Make("QuickEquip", combiner.gameObject, false, typeof(EquipPanelItem), typeof(Image));
        combiner.quickequipbtn.GetComponent<EquipPanelItem>().itemImg = combiner.quickequipbtn.GetComponent<Image>();
        Button(combiner.gameObject, "Close", combiner.CloseCombiner);

        p.heroPanel = Host.Make("TeamPanel", p.gameObject, false, typeof(ScrollRect), typeof(HeroPanel)).GetComponent<HeroPanel>();
        var item = Host.Prefab("HeroPanelItem", typeof(HeroPanelItem));
        item.GetComponent<HeroPanelItem>().upgBtn = Host.Make("UpgBtn", item, true, typeof(Button)).GetComponent<Button>();
        p.heroPanel.heroPanelItemPrefab = item;
        p.heroPanel.addNewHeroPanelInstance = Host.Make("AddNewHero", p.heroPanel.gameObject, true, typeof(AddNewHeroPanelItem)).GetComponent<AddNewHeroPanelItem>();
        p.heroPanel.addNewHeroPanelInstance.allyPrefab = Host.Prefab("Ally", typeof(Ally));
        p.outfitPanel.equipPanel = EquipmentScene.Parts(p.equipPanel);

        p.upgradesPanel = Host.Make("UpgradesPanel", p.gameObject, false, typeof(ScrollRect));
        foreach (var key in new[] { "AllyMech", "ForwardWall" })
        {
            var u = Host.Make(key, p.upgradesPanel, true, typeof(UpgradePanel)).GetComponent<UpgradePanel>();
            u.upgradedata = new UpgradeData { Key = key };
            managers.GetComponent<UpgradesManager>().upgradePanels.Add(u);
        }
        p.shopPanel = Host.Make("ShopPanel", p.gameObject, false, typeof(ScrollRect));
        Button(p.gameObject, "CloseBottom", p.MinimizeBottom);
        foreach (var s in p.GetComponentsInChildren<ScrollRect>(true)) s.verticalNormalizedPosition = 0.5f;

        r.root.SetActive(true);
        GameController.Instance.currentGold = 40;
        GameController.Instance.currentDia = 5;
        return r;
    }

    static void Button(GameObject parent, string name, UnityAction onClick) =>
        Host.Make(name, parent, true, typeof(Button)).GetComponent<Button>().onClick.AddListener(onClick);

    /// <summary>The user taps the shown screen, then the open close button it points at; " + button" if one was tapped.</summary>
    public static string Answer(TutorialScene.Rig r, string shown)
    {
        TutorialScene.Tap(r, shown);
        var button = shown == "TeachCombine6_Close" ? r.panels.itemCombiner.transform.Find("Close")
            : shown.EndsWith("_ClosePanel") ? r.panels.transform.Find("CloseBottom") : null;
        if (button == null || !button.gameObject.activeInHierarchy) return "";
        Host.Tap(button.gameObject);
        return " + " + button.name;
    }

    /// <summary>Answers every screen until none shows; the screens shown, in order.</summary>
    public static List<string> Run(TutorialScene.Rig r)
    {
        var shown = new List<string>();
        string s;
        while ((s = TutorialScene.RunUntilShown(r)) != null)
        {
            shown.Add(s);
            Answer(r, s);
        }
        return shown;
    }

    /// <summary>The open panels (a scrolling one with its position) and popups.</summary>
    public static string Open(PanelManager p) => string.Join(" ", new[] { p.bagPanel.gameObject, p.heroPanel.gameObject, p.upgradesPanel, p.shopPanel,
            p.itemCombiner.gameObject, p.itemCombiner.quickequipbtn, p.outfitPanel.gameObject, p.equipPanel.gameObject }
        .Where(g => g.activeInHierarchy).Select(g => g.name + (g.GetComponent<ScrollRect>() is ScrollRect s ? "@" + s.verticalNormalizedPosition : "")));

    public static string Item(InventoryItem c) => c == null ? "-" : c.ItemKey + (c is Weapon w ? w.DPSADD : c is Armor a ? a.DMGBLOCK : ((Helmet)c).DMGBLOCK);

    public static string Allies() => string.Join(", ", HeroManager.Instance.allies.Select(a =>
        $"{a.name} L{a.level} {Item(a.currentWeapon)}/{Item(a.currentArmor)}/{Item(a.currentHelmet)}"));

    /// <summary>The unworn items: weapons, armor, helmets.</summary>
    public static string Bag()
    {
        var i = ItemManager.Instance;
        return string.Join(" ", i.weaponInventory.Concat<InventoryItem>(i.armorInventory).Concat(i.helmetInventory).Where(c => c.ownerIndex == -1).Select(Item));
    }

    static string World() => $"allies [{Allies()}] bag [{Bag()}] upgrades [" +
        string.Join(" ", UpgradesManager.Instance.upgradePanels.Select(u => $"{u.upgradedata.Key} L{u.upgradedata.level}")) +
        "] prefs [" + string.Join(" ", Flags.Where(f => PlayerPrefs.GetInt($"Tutorial_{f}Done") == 1)) + "]";

    public static void Play()
    {
        var r = Build();
        var g = GameController.Instance;
        string world = World(), shown;
        Console.WriteLine($"start: gold {g.currentGold} dia {g.currentDia}\n  {world}");
        while ((shown = TutorialScene.RunUntilShown(r)) != null)
        {
            var step = r.machine.enabledState.GetType().Name;
            var tapped = Answer(r, shown);
            Console.WriteLine($"frame {Time.frameCount} {step}: tap {shown}{tapped} -> open [{Open(r.panels)}] gold {g.currentGold} dia {g.currentDia}");
            if (World() != world) Console.WriteLine("  " + (world = World()));
        }
        Console.WriteLine($"frame {Time.frameCount}: no screen left, step {r.machine.enabledState?.GetType().Name ?? "none"}, paused {Time.timeScale == 0}\n  {World()}");
    }
}
