/*
 * Creates model objects from prefabs and takes them back when they are done.
 */
using UnityEngine;

public interface IGameObjectFactory {
    GameObject ProduceModel(GameObject prefab);
    void DecommissionModel(GameObject model);
}
