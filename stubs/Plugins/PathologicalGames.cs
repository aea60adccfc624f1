// Stand-in for the PathologicalGames pooling plug-in: named pools that reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
    public static class PoolManager {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool> {
        public SpawnPool Create(string poolName) {
            return this[poolName] = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
        }
    }

    public class SpawnPool : MonoBehaviour {
        readonly List<(GameObject prefab, Transform instance)> despawned = new List<(GameObject, Transform)>();
        readonly List<(GameObject prefab, Transform instance)> spawned = new List<(GameObject, Transform)>();

        public Transform Spawn(GameObject prefab, Transform parent) => Spawn(prefab, parent, null, null);
        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation) => Spawn(prefab, transform, position, rotation);

        /// <summary>Reuses a despawned instance of the prefab when there is one, then tells it OnSpawned.</summary>
        Transform Spawn(GameObject prefab, Transform parent, Vector3? position, Quaternion? rotation) {
            int reuse = despawned.FindIndex(d => d.prefab == prefab && d.instance);
            Transform instance;
            if (reuse >= 0) {
                instance = despawned[reuse].instance;
                despawned.RemoveAt(reuse);
                instance.SetParent(parent, false);
                if (position.HasValue) instance.position = position.Value;
                if (rotation.HasValue) instance.rotation = rotation.Value;
                instance.gameObject.SetActive(true);
            } else if (position.HasValue) {
                instance = Instantiate(prefab, position.Value, rotation.Value, parent).transform;
            } else {
                instance = Instantiate(prefab, parent).transform;
            }
            spawned.Add((prefab, instance));
            // OnSpawned reaches only scripts on the instance's own object here; the plug-in
            // broadcasts it to children too.
            foreach (var script in instance.GetComponents<MonoBehaviour>()) Host.Call(script, "OnSpawned", this);
            return instance;
        }

        public void Despawn(Transform instance) {
            int i = spawned.FindIndex(s => s.instance == instance);
            if (i < 0) return;
            despawned.Add(spawned[i]);
            spawned.RemoveAt(i);
            // No OnDespawned is sent here, unlike the plug-in.
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
        }
    }
}
