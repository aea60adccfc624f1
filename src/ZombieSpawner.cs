/*
 * Start launches one coroutine that spawns zombieCount zombies from the "Enemies" pool, which must
 * exist by then, cycling through the spawn points and adding each to zombies. RemoveZombie moves
 * one to deadzombies; nothing here clears that list.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Spawns its zombies through the "Enemies" pool at its spawn points, one every spawnInterval, and
/// keeps the living and the dead apart.
/// </summary>
public class ZombieSpawner : MonoBehaviour
{
    public static ZombieSpawner Instance;
    public GameObject zombiePrefab;
    public List<Transform> spawnPoints = new List<Transform>();
    public int zombieCount = 5;
    public float spawnInterval = 1f;
    public List<EnemyModel> models = new List<EnemyModel>();
    public List<EnemyZombie> zombies = new List<EnemyZombie>();
    public List<EnemyZombie> deadzombies = new List<EnemyZombie>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(SpawnZombies());
    }

    IEnumerator SpawnZombies()
    {
        for (int i = 0; i < zombieCount; i++)
        {
            // Points are reused in turn: 5 zombies on 2 points go to 0, 1, 0, 1, 0; an empty list
            // throws.
            Transform point = spawnPoints[i % spawnPoints.Count];
            Transform zombie = PoolManager.Pools["Enemies"].Spawn(zombiePrefab, point.position, point.rotation);
            zombies.Add(zombie.GetComponent<EnemyZombie>());
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    public EnemyModel GetRandomModel()
    {
        // The integer upper bound is exclusive, so every model can come up; an empty list throws.
        return models[Random.Range(0, models.Count)];
    }

    public void RemoveZombie(EnemyZombie zombie)
    {
        zombies.Remove(zombie);
        deadzombies.Add(zombie);
    }
}
