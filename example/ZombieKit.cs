// What the battle and chase scenes share, as their scene files would hold it: the managers, the
// pooled zombie prefab, units and spawner; and a printer that runs frames and reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using TMPro;
using UnityEngine;

public static class ZombieKit
{
    /// <summary>The managers the zombies call, the "Enemies" and "UI" pools, under an inactive root.</summary>
    public static GameObject Managers(string name)
    {
        PoolManager.Pools.Create("Enemies");
        PoolManager.Pools.Create("UI");
        var root = Host.Make(name, null, false, typeof(GameController), typeof(GameData), typeof(HeroManager),
            typeof(HealthBarManager), typeof(CanvasFXManager), typeof(ItemManager), typeof(GameEnvironment));
        root.GetComponent<HealthBarManager>().barPrefab = Host.Prefab("HealthBar", typeof(HoverBar)).GetComponent<HoverBar>();
        var fx = root.GetComponent<CanvasFXManager>();
        fx.coinFXPrefab = Host.Prefab("CoinFX");
        fx.dmgFXPrefab = Host.Prefab("DmgFX", typeof(TextMeshProUGUI));
        return root;
    }

    /// <summary>The zombie body (agent, rigidbody) whose model controller loads "Zombies/Walker" itself
    /// and then wears one of the spawner's models; each model's attack state raises the hit.</summary>
    public static ZombieSpawner Spawner(GameObject root, params Vector3[] points)
    {
        var spawner = Host.Make("ZombieSpawner", root, true, typeof(ZombieSpawner)).GetComponent<ZombieSpawner>();
        foreach (var p in points)
        {
            spawner.spawnPoints.Add(Host.Make("SpawnPoint", spawner.gameObject).transform);
            spawner.spawnPoints[^1].position = p;
        }
        spawner.models.Add(EnemyScene.MakeModelPrefab("Walker").GetComponent<EnemyModel>());
        spawner.models.Add(EnemyScene.MakeModelPrefab("Crawler").GetComponent<EnemyModel>());
        Resources.Add("Zombies/Walker", spawner.models[0].gameObject);

        var (factory, audio) = EnemyScene.Services();
        var mdl = EnemyScene.MakeControllerPrefab(factory, audio, "Zombies/Walker");
        var ctrl = mdl.GetComponent<EnemyController>();
        ctrl.flinchDuration = 0.4f;
        ctrl.handLedgePivot.localPosition = new Vector3(0, 1.5f, 0.3f);

        var body = Host.Prefab("Zombie", typeof(EnemyZombie), typeof(NavMeshAgent), typeof(Rigidbody));
        var zombie = body.GetComponent<EnemyZombie>();
        zombie.mdlPrefab = mdl;
        zombie.attacksPerSecond = 1f;
        spawner.zombiePrefab = body;
        return spawner;
    }

    public static T Unit<T>(string name, GameObject parent, Vector3 position, double hp, bool active = true) where T : GameUnit
    {
        var unit = Host.Make(name, parent, active, typeof(T)).GetComponent<T>();
        unit.transform.position = position;
        unit.maxhp = hp;
        return unit;
    }

    public static T Field<T>(EnemyZombie zombie, string name) =>
        (T)typeof(EnemyZombie).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(zombie);

    static string N(double v) => Math.Round(v).ToString(CultureInfo.InvariantCulture);

    /// <summary>Every zombie the pool holds (Z0, Z1... in spawn order): state, HP, target, where.</summary>
    static string Line()
    {
        var hm = HeroManager.Instance;
        var units = new List<GameUnit> { hm.forwardWall }.Concat(hm.allies).Where(u => u).Select(u => u.name + " " + N(u.GetHP())).ToList();
        units.Add("Mech " + (hm.allyMech.gameObject.activeSelf ? N(hm.allyMech.GetHP()) : "off"));
        var zs = PoolManager.Pools["Enemies"].GetComponentsInChildren<EnemyZombie>(true).Select((z, i) =>
        {
            if (!z.gameObject.activeSelf) return "Z" + i + " pooled";
            var target = Field<Transform>(z, "currTarget");
            var where = Field<bool>(z, "isClinging") ? " cling" : Field<bool>(z, "isOnVehicle") ? " vehicle" : "";
            return $"Z{i} {z.GetCurrentState()} {N(z.GetHP())} >{(target ? target.name : "-")} z{z.transform.position.z:0.0}{where}";
        });
        return $"t={Time.time:0.0} gold {N(GameController.Instance.currentGold)} | {string.Join(" ", units)} | {string.Join(" | ", zs)}";
    }

    /// <summary>Runs the frames for that long, doing each step at its time and printing every half second.</summary>
    public static void Play(float seconds, params (float time, Action step)[] steps)
    {
        int next = 0;
        for (int frame = 1; Time.time < seconds; frame++)
        {
            Host.Frame();
            if (next < steps.Length && Time.time >= steps[next].time)
            {
                steps[next++].step();
            }
            if (frame % 30 == 0)
            {
                Console.WriteLine(Line());
            }
        }
    }

    /// <summary>Where the game would shoot: a hit through the zombie's public Damage.</summary>
    public static void Shoot(int living, double amount, float delay = 0)
    {
        var z = ZombieSpawner.Instance.zombies[living];
        Console.WriteLine($"  shoot {amount} at the living zombie {living}" + (delay > 0 ? $" landing in {delay}s" : ""));
        if (delay > 0)
        {
            z.Damage(amount, delay);
        }
        else
        {
            z.Damage(amount);
        }
    }
}
