using UnityEngine;

/// <summary>
/// The factory that factoryPrefab carries: models are instantiated and destroyed.
/// </summary>
public class GameObjectFactory : MonoBehaviour, IGameObjectFactory {
    public GameObject ProduceModel(GameObject prefab) {
        return Instantiate(prefab);
    }

    public void DecommissionModel(GameObject model) {
        Destroy(model);
    }
}
