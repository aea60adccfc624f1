// The equipment scene: one ally wearing a pistol, a bag of unworn weapons, armor and helmets,
// and the equip panel (inactive until opened), as the scene file would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class EquipmentScene
{
    /// <summary>
    /// Host.Reset clears whatever an earlier scene left behind. The game object and the panel are
    /// made inactive, and the canvas is made active. Stock switches the game object on once its
    /// parts are in place, and the panel stays off until Open.
    /// </summary>
    public static EquipPanel Build()
    {
        Host.Reset();
        Stock(Host.Make("Game", null, false, typeof(GameController)));
        var canvas = Host.Make("Canvas", null, true, typeof(RectTransform));
        return Parts(Host.Make("EquipPanel", canvas, false, typeof(RectTransform), typeof(EquipPanel)).GetComponent<EquipPanel>());
    }

    /// <summary>Adds to the inactive object the bag, the item sprites and the hero manager with one ally wearing
    /// the pistol, and activates it.</summary>
    public static void Stock(GameObject game)
    {
        // Each key gets one sprite named after it. Worn later reads that sprite name back as the
        // worn item's key.
        var keys = new[] { "pistol", "rifle", "minigun", "shotgun", "smg", "sniper", "vest", "plate", "cap" };
        foreach (var t in new[] { typeof(ItemManager), typeof(SpriteResource), typeof(HeroManager) }) game.AddComponent(t);
        game.GetComponent<SpriteResource>().sprites = keys.Select(k => new Sprite(k)).ToArray();
        var items = game.GetComponent<ItemManager>();
        items.inventorylimit = 30;
        // The pistol's owner index is 0, so it counts as worn by the first ally. Every other
        // weapon keeps W's default of -1, which marks it as unworn in the bag.
        items.weaponInventory = new List<Weapon> { W("pistol", 5, 0), W("rifle", 20), W("minigun", 1500), W("shotgun", 40), W("smg", 12), W("sniper", 900) };
        items.armorInventory = new List<Armor> { new Armor { ItemKey = "vest", DMGBLOCK = 8 }, new Armor { ItemKey = "plate", DMGBLOCK = 30 } };
        items.helmetInventory = new List<Helmet> { new Helmet { ItemKey = "cap", DMGBLOCK = 3 } };
        var ally = Host.Make("Ally", null, false, typeof(Ally)).GetComponent<Ally>();
        // The ally wears the same pistol object whose ownerIndex is 0, so the bag record and the
        // ally's slot describe one item.
        ally.currentWeapon = items.weaponInventory[0];
        game.GetComponent<HeroManager>().allies.Add(ally);
        // The managers' object is activated before the ally.
        game.SetActive(true);
        ally.gameObject.SetActive(true);
    }

    /// <summary>Gives the (inactive) equip panel its parts, prefabs and the "UI" pool.</summary>
    public static EquipPanel Parts(EquipPanel panel)
    {
        var go = panel.gameObject;
        // The panel's slots come from the "UI" pool, which must exist before the panel opens.
        PoolManager.Pools.Create("UI");
        var itemPrefab = Host.Prefab("EquipPanelItem", typeof(RectTransform), typeof(EquipPanelItem), typeof(Image));
        // The prefab's itemImg points at its own Image, just as the current-item slot's does
        // below.
        itemPrefab.GetComponent<EquipPanelItem>().itemImg = itemPrefab.GetComponent<Image>();
        // These prefab fields are private instance fields, so Set writes them through reflection.
        // If a field name does not match, GetField returns null and SetValue throws.
        Set(panel, "equipPanelItemPrefab", itemPrefab);
        Set(panel, "equipPanelItemEmptyPrefab", Host.Prefab("EquipPanelItemEmpty", typeof(RectTransform)));
        panel.container = Host.Make("Container", go, true, typeof(RectTransform)).transform;
        panel.currentItem = Host.Make("CurrentItem", go, true, typeof(RectTransform), typeof(EquipPanelItem), typeof(Image)).GetComponent<EquipPanelItem>();
        panel.currentItem.itemImg = panel.currentItem.GetComponent<Image>();
        panel.bagtext = Host.Make("BagText", go, true, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        panel.selltext = Host.Make("SellText", go, true, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // The toast box starts inactive. Play prints its activeSelf after the toasts.
        panel.toastbox = Host.Make("ToastBox", go, false, typeof(RectTransform));
        panel.toasttxt = Host.Make("ToastText", panel.toastbox, true, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        return panel;
    }

    /// <summary>
    /// When no owner is given, it defaults to -1, the same unworn value as InventoryItem's default.
    /// </summary>
    static Weapon W(string key, double dps, int owner = -1) => new Weapon { ItemKey = key, DPSADD = dps, ownerIndex = owner };

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>The host opens the panel in a mode for the first ally, as OutfitPanel's buttons would, and runs a frame.</summary>
    public static void Open(EquipPanel panel, EquipPanel.EquipPaneMode mode)
    {
        // The panel is switched off before the mode and ally are set, then switched back on. This
        // makes it rebuild for the new mode even if it was already open.
        panel.gameObject.SetActive(false);
        EquipPanel.EquipMode = mode;
        EquipPanel.currentAlly = HeroManager.Instance.allies[0];
        panel.gameObject.SetActive(true);
        Host.Frame();
    }

    /// <summary>The container's slots in order: an item's key, or "_" for an empty slot.</summary>
    public static string Listed(EquipPanel panel) => string.Join(" ", Enumerable.Range(0, panel.container.childCount)
        .Select(i => panel.container.GetChild(i).GetComponent<EquipPanelItem>()?.attachedItem?.ItemKey ?? "_"));

    /// <summary>Item slots cut loose at the scene root, where the pool never reuses them.</summary>
    public static int LeftAtRoot() =>
        UnityEngine.Object.FindObjectsOfType<RectTransform>().Count(t => t.parent == null && t.name.StartsWith("EquipPanelItem"));

    /// <summary>
    /// When the image is disabled, "none" is printed. Otherwise the sprite name equals the item key
    /// set up in Stock.
    /// </summary>
    public static string Worn(EquipPanel panel) => panel.currentItem.itemImg.enabled ? panel.currentItem.itemImg.sprite.name : "none";

    static void Print(string step, EquipPanel panel)
    {
        Console.WriteLine($"{step}: [{Listed(panel)}] worn={Worn(panel)} slots={panel.container.childCount} height={((RectTransform)panel.container).sizeDelta.y}");
        // Newlines in the sell text are escaped so each step prints as one line.
        Console.WriteLine($"  bag=\"{panel.bagtext.text}\" sell=\"{panel.selltext.text.Replace("\n", "\\n")}\" gold={GameController.Instance.currentGold}");
    }

    /// <summary>
    /// The steps run in order: open weapons, equip the first slot, look at armor and helmets,
    /// reopen weapons, sell the extras, then raise two toasts in the same frame.
    /// </summary>
    public static void Play()
    {
        var panel = Build();
        Open(panel, EquipPanel.EquipPaneMode.Weapon);
        Print("weapons", panel);
        // The key is read before the tap, while the slot still holds the item.
        Console.WriteLine("tap " + panel.equipPanelItemInstances[0].attachedItem.ItemKey);
        panel.equipPanelItemInstances[0].DoEquip();
        Host.Frame();
        Print("weapons", panel);
        Open(panel, EquipPanel.EquipPaneMode.Armor);
        Print("armor", panel);
        Open(panel, EquipPanel.EquipPaneMode.Helmet);
        Print("helmets", panel);
        Open(panel, EquipPanel.EquipPaneMode.Weapon);
        Console.WriteLine("tap Sell Extra");
        panel.SellUnused();
        Host.Frame();
        Print("weapons", panel);
        // Both toasts come before a single frame, so the line printed below shows which text and
        // color remain.
        EquipPanel.Toast("Not enough gold", Color.red);
        EquipPanel.Toast("Sold extra weapons", Color.green);
        Host.Frame();
        Console.WriteLine($"toast: \"{panel.toasttxt.text}\" {panel.toasttxt.color} box={panel.toastbox.activeSelf}");
        Console.WriteLine($"slots left at the scene root: {LeftAtRoot()}");
    }
}
