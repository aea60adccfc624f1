/*
 * Other code calls CoinFX or DmgFX through the static Instance set in Awake. Both go through Show,
 * which spawns the prefab from the "UI" pool and starts a separate Hide timer for that one effect,
 * so many effects can overlap. The "UI" pool has to exist before the first call, and a damage
 * prefab needs a TextMeshProUGUI on its root.
 */
using System.Collections;
using PathologicalGames;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows coins and damage numbers from the "UI" pool for fxTime seconds.
/// </summary>
public class CanvasFXManager : MonoBehaviour
{
    public static CanvasFXManager Instance;
    public GameObject coinFXPrefab;
    public GameObject dmgFXPrefab;
    public Color dmgColor = Color.white;
    public Color critColor = Color.red;
    public float fxTime = 1f;

    void Awake()
    {
        Instance = this;
    }

    public void CoinFX(Vector3 position)
    {
        Show(coinFXPrefab, position);
    }

    public void DmgFX(Vector3 position, double amount, bool isCrit)
    {
        TextMeshProUGUI text = Show(dmgFXPrefab, position).GetComponent<TextMeshProUGUI>();
        text.text = Util.ConvertToBignum(amount);
        text.color = isCrit ? critColor : dmgColor;
    }

    Transform Show(GameObject prefab, Vector3 position)
    {
        Transform fx = PoolManager.Pools["UI"].Spawn(prefab, position, Quaternion.identity);
        // The timer runs on this component, so deactivating this object cancels pending hides and
        // leaves those effects spawned.
        StartCoroutine(Hide(fx));
        return fx;
    }

    IEnumerator Hide(Transform fx)
    {
        yield return new WaitForSeconds(fxTime);
        PoolManager.Pools["UI"].Despawn(fx);
    }
}
