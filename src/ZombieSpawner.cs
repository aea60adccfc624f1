using System.Collections.Generic;
using UnityEngine;

public class ZombieSpawner : MonoBehaviour
{
    public static ZombieSpawner Instance;
    public List<EnemyModel> models = new List<EnemyModel>();
    public List<EnemyZombie> deadzombies = new List<EnemyZombie>();

    void Awake()
    {
        Instance = this;
    }

    public EnemyModel GetRandomModel()
    {
        return models[Random.Range(0, models.Count)];
    }

    public void RemoveZombie(EnemyZombie zombie)
    {
    }
}
