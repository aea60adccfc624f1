/*
 * Opens PanelManager's item combiner; the static needRefresh flag is raised whenever ItemManager
 * adds an item.
 */
using UnityEngine;

public class BagPanel : MonoBehaviour
{
    public static bool needRefresh = false;

    public void OpenCombiner()
    {
        GetComponentInParent<PanelManager>().itemCombiner.gameObject.SetActive(true);
    }
}
