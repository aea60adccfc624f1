using UnityEngine;
using UnityEngine.UI;

public class HeroPanelItem : MonoBehaviour
{
    public Ally attachedAlly;
    public Button upgBtn;

    void Awake()
    {
        upgBtn.onClick.AddListener(Upgrade);
    }

    void Upgrade()
    {
        double cost = attachedAlly.GetUpgradeCost();
        if (GameController.Instance.currentGold < cost)
        {
            return;
        }
        GameController.Instance.currentGold -= cost;
        attachedAlly.level++;
    }

    public void OpenOutfitPanel()
    {
        EquipPanel.currentAlly = attachedAlly;
        GetComponentInParent<PanelManager>().GetOutfitPanel().gameObject.SetActive(true);
    }
}
