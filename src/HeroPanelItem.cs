using UnityEngine;
using UnityEngine.UI;

public class HeroPanelItem : MonoBehaviour
{
    public Ally attachedAlly;
    public Button upgBtn;

    public void OpenOutfitPanel() { }
}
