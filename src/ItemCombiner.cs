using UnityEngine;

public class ItemCombiner : MonoBehaviour
{
    public GameObject quickequipbtn;

    public void DoCombine(int count) { }
    public void QuickEquip() { }
    public void CloseCombiner() { }
}
