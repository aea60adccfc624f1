using PathologicalGames;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Script attached to the Equip Panel which shop your inventory of weapon, armors and helmets
/// </summary>
public class EquipPanel : MonoBehaviour
{
	/// <summary>
	/// The type of item we are viewing
	/// </summary>
    public enum EquipPaneMode
    {
        /// <summary>
        /// This selects which ItemManager inventory is shown, sorted and sold.
        /// </summary>
        Weapon, Armor, Helmet
    }

    /// <summary>
    /// Description of field "equipPanelItemPrefab".
    /// </summary>
    [SerializeField] private GameObject equipPanelItemPrefab;
    //Empty item to impede UI shrinkage
    [SerializeField] private GameObject equipPanelItemEmptyPrefab;

    //Current item in the inventory
    public EquipPanelItem currentItem;

    //The ally we are customizing
    public static Ally currentAlly;
	/// <summary>
	/// Description of field "needReset".
	/// </summary>
    public static bool needReset = false;

	/// <summary>
	/// Our bag space for inventory
	/// </summary>
    public TextMeshProUGUI bagtext = null, selltext = null;

    private RectTransform rect;
    /// <summary>
    /// The container grows by 150 units for each row beyond the four that fit without scrolling.
    /// </summary>
    int heightPerChild = 150;
    public Transform container;

    /// <summary>
    /// Our inventory with items
    /// </summary>
    public List<EquipPanelItem> equipPanelItemInstances = new List<EquipPanelItem>();
	/// <summary>
	/// Description of field "toastcol".
	/// </summary>
	static Color toastcol;
	/// <summary>
	/// Description of field "toasttxt".
	/// </summary>
	public TextMeshProUGUI toasttxt = null;
	/// <summary>
	/// Description of field "toastbox".
	/// </summary>
	public GameObject toastbox;
	/// <summary>
	/// Description of field "toaststr".
	/// </summary>
	static string toaststr = string.Empty;
	/// <summary>
	/// Toasts the specified Notification.
	/// </summary>
    /// <param name="str">parameter.</param>
    /// <param name="col">parameter.</param>
    public static void Toast(string str, Color col)
    {
        // This is static, so any code can queue a message. Only the most recent one before the
        // next Update is shown.
        toastcol = col;
        toaststr = str;
    }

    /// <summary>
    /// Description of field "EquipMode".
    /// </summary>
    public static EquipPaneMode EquipMode;

    /// <summary>
    /// Refreshes inventory when we enable this script
    /// </summary>
    private void OnEnable()
    {
        // Reset is deferred to Update, so it runs once even when several triggers set the flag in
        // the same frame.
        needReset = true;
    }


    /// <summary>
    /// Description of method "OnApplicationFocus".
    /// </summary>
    /// <param name="focusStatus">parameter.</param>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            needReset = true;
        }
    }

    /// <summary>
    /// Sells all items which are greater than our inventory space. No rhyme or reason which is cut off
    /// </summary>
    public void SellUnused()
    {
        //Calculates amount of money based on current item
        double total = ItemManager.Instance.CalcSellGold(EquipMode);

        // Items with ownerIndex -1 sit outside the bag. The gold for them is computed before
        // removal, so the payout matches what is removed.
        switch (EquipMode)
        {
            case EquipPaneMode.Weapon:
                //If an item has an ownerIndex of -1, it is out of bag space
                ItemManager.Instance.weaponInventory.RemoveAll(c1 => c1.ownerIndex == -1);
                break;
            case EquipPaneMode.Armor:
                ItemManager.Instance.armorInventory.RemoveAll(c1 => c1.ownerIndex == -1);
                break;
            case EquipPaneMode.Helmet:
                ItemManager.Instance.helmetInventory.RemoveAll(c1 => c1.ownerIndex == -1);
                break;
        }

        GameController.Instance.currentGold += total;

        needReset = true;
        // The bag panel counts the same inventories, so it is told to rebuild too.
        BagPanel.needRefresh = true;
    }

    public void Reset()
    {
        //Clears the current equipPanelInstances list
        equipPanelItemInstances.Clear();

        // Despawn all children
        for (int i = container.transform.childCount - 1; i >= 0; i--)
        {
            // The pool moves each despawned child out of the container, so the loop runs from the
            // last child down.
            PoolManager.Pools["UI"].Despawn(container.transform.GetChild(i));
        }

        //Detaches child from parent transform
        container.transform.DetachChildren();

        //Depending on what weapon mode we are in we sort in the depending fashion
        switch (EquipMode)
        {
            case EquipPaneMode.Weapon:
                // currentAlly must be set before the panel is enabled, or these lines throw.
                currentItem.attachedItem = EquipPanel.currentAlly.currentWeapon;

                if (ItemManager.Instance.weaponInventory == null)
                {
                    ItemManager.Instance.weaponInventory = new List<Weapon>();
                }
                // Best items come first: weapons by DPSADD and protective gear by DMGBLOCK, both
                // descending.
                ItemManager.Instance.weaponInventory.Sort((c1, c2) => c2.DPSADD.CompareTo(c1.DPSADD));
                break;
            case EquipPaneMode.Armor:
                currentItem.attachedItem = EquipPanel.currentAlly.currentArmor;

                if (ItemManager.Instance.armorInventory == null)
                {
                    ItemManager.Instance.armorInventory = new List<Armor>();
                }
                ItemManager.Instance.armorInventory.Sort((c1, c2) => c2.DMGBLOCK.CompareTo(c1.DMGBLOCK));

                break;
            case EquipPaneMode.Helmet:
                currentItem.attachedItem = EquipPanel.currentAlly.currentHelmet;

                if (ItemManager.Instance.helmetInventory == null)
                {
                    ItemManager.Instance.helmetInventory = new List<Helmet>();
                }
                ItemManager.Instance.helmetInventory.Sort((c1, c2) => c2.DMGBLOCK.CompareTo(c1.DMGBLOCK));

                break;
        }

        if (currentItem.attachedItem != null)
        {
            currentItem.itemImg.enabled = true;
			currentItem.itemImg.sprite = SpriteResource.Instance.GetSprite(currentItem.attachedItem.ItemKey);
		}
        else
        {
            currentItem.itemImg.enabled = false;
        }

        int beginningEmptySpaces = 0;

        int count = 0;

        switch (EquipMode)
        {
            case EquipPaneMode.Weapon:
                count = ItemManager.Instance.weaponInventory.Count;
                break;
            case EquipPaneMode.Armor:
                count = ItemManager.Instance.armorInventory.Count;
                break;
            case EquipPaneMode.Helmet:
                count = ItemManager.Instance.helmetInventory.Count;
                break;
        }

        //Goes through inventory
        for (int i = 0; i < count; i++)
        {
            InventoryItem iter = null;
            //iterator grabs a copy of each item one by one
            switch (EquipMode)
            {
                case EquipPaneMode.Weapon:
                    iter = ItemManager.Instance.weaponInventory[i];
                    break;
                case EquipPaneMode.Armor:
                    iter = ItemManager.Instance.armorInventory[i];
                    break;
                case EquipPaneMode.Helmet:
                    iter = ItemManager.Instance.helmetInventory[i];
                    break;
            }

            //If it is not currently owned we spawn the item and position it correctly
            if (iter.ownerIndex == -1)
            {
                // This counts the unequipped items shown, so the panel can be padded below.
                beginningEmptySpaces++;
                Transform t = PoolManager.Pools["UI"].Spawn(equipPanelItemPrefab, container.transform);
                t.localPosition = Vector3.zero;
                t.localScale = Vector3.one;

                //Grabs a reference to EquipPanelItem and stores it as attached item
                EquipPanelItem epi = t.GetComponent<EquipPanelItem>();
                epi.attachedItem = iter;

                epi.itemImg.sprite = SpriteResource.Instance.GetSprite(iter.ItemKey);

                //Tacks on epi to a list of EquipPanelItems
                equipPanelItemInstances.Add(epi);
            }
        }

        rect = container.GetComponent<RectTransform>();

        //If we have space left over, spawn an empty spot.
        for (int i = beginningEmptySpaces; i < 4; i++)
        {
            Transform t = PoolManager.Pools["UI"].Spawn(equipPanelItemEmptyPrefab, container.transform);
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
        }

        needReset = false;

        ResizeForChildren();
    }

    /// <summary>
    /// Resize to make sure all childrens has a spot on this container.
    /// </summary>
    void ResizeForChildren()
    {
        // The first four slots fit the view, and only the extra ones add height. Seven children
        // make the height 3 × 150 = 450.
        int trueSize = container.transform.childCount - 4;
        trueSize = trueSize < 0 ? 0 : trueSize;
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, heightPerChild * trueSize);
    }

    /// <summary>
    /// UPdates bag space size in EquipPanel, and if the Inventory is refreshed
    /// </summary>
    private void Update()
    {
        if (needReset)
        {
            Reset();
        }

        //If we need to toast in UI to alert the player
        if (toaststr != string.Empty)
        {
            toasttxt.text = toaststr;
            toasttxt.color = toastcol;
            toaststr = string.Empty;
            // Toggling the box restarts its show animation, even when a toast is already visible.
            toastbox.SetActive(false);
            toastbox.SetActive(true);
        }

        
        //Readjust size of bag text based on current space
        string newbagtxt = ScriptLocalization.Get("GAME/BAG") + ": " + ItemManager.Instance.GetBagUsedSpace() + " / " + ItemManager.Instance.inventorylimit;
        string newselltxt = ScriptLocalization.Get("GAME/Sell Extra") + "\n$" + Util.ConvertToBignum(ItemManager.Instance.CalcSellGold(EquipMode)) + "\n";
        // The text is assigned only when it changed, which avoids a TextMesh Pro relayout every
        // frame.
        if (bagtext.text != newbagtxt)
        {
            bagtext.text = newbagtxt;
        }

        if (selltext.text != newselltxt)
        {
            selltext.text = newselltxt;
        }
    }
}
