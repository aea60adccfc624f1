// The battle: a forward wall, two allies behind it, an ally mech that starts inactive, and a spawner
// that sends four zombies at wave 1. The scene shoots where the player's heroes would.
using System;
using UnityEngine;

public static class BattleScene
{
    /// <summary>
    /// Every unit, the wall, the mech and the spawner settings are set before the root is switched
    /// on at the end. The spawner is returned so a caller can read or adjust it after the build.
    /// </summary>
    public static ZombieSpawner Build()
    {
        Host.Reset();
        GameController.gameMode = GameController.GameMode.NORMAL;
        var root = ZombieKit.Managers("Battle");
        var heroes = root.GetComponent<HeroManager>();
        // The wall sits at the origin, with the allies 3 units behind it at z=-3 and the mech 5
        // behind at z=-5, so everything stands between the zombies at z=8 and the back line.
        heroes.forwardWall = ZombieKit.Unit<ForwardWall>("Wall", root, Vector3.zero, 60);
        heroes.allies.Add(ZombieKit.Unit<Ally>("Ally1", root, new Vector3(-2, 0, -3), 40));
        heroes.allies.Add(ZombieKit.Unit<Ally>("Ally2", root, new Vector3(2, 0, -3), 40));
        // The mech is the only unit built with a trailing false argument. Play turns its
        // GameObject on directly at 15.5 s.
        heroes.allyMech = ZombieKit.Unit<GameUnit>("Mech", root, new Vector3(0, 0, -5), 200, false);
        var spawner = ZombieKit.Spawner(root, new Vector3(-3, 0, 8), new Vector3(0, 0, 8), new Vector3(3, 0, 8));
        spawner.zombieCount = 4;
        spawner.spawnInterval = 1.5f;
        root.SetActive(true);
        return spawner;
    }

    public static void Play()
    {
        Build();
        Console.WriteLine("battle: the wall faces +z at z=0, allies at z=-3, zombies come from z=8");
        // The timeline lasts 19 s. Each tuple pairs a time in seconds with an action, listed in
        // ascending order.
        ZombieKit.Play(19f,
            (0.5f, () => ZombieKit.Shoot(0, 150)),
            (2f, () => ZombieKit.Shoot(0, 40, 0.5f)),
            (15.5f, () =>
            {
                Console.WriteLine("  the ally mech comes in");
                HeroManager.Instance.allyMech.gameObject.SetActive(true);
            }),
            (18f, () =>
            {
                Console.WriteLine("  every ally and the mech fall");
                // ForEach reaches every entry in allies, so both allies take the same 1000 damage
                // as the mech on the next line.
                HeroManager.Instance.allies.ForEach(a => a.Damage(1000));
                HeroManager.Instance.allyMech.Damage(1000);
            }));
        // This prints after the timeline has run out, so the three counts show whatever the battle
        // left in each inventory.
        Console.WriteLine($"bag: {ItemManager.Instance.weaponInventory.Count} weapons, {ItemManager.Instance.armorInventory.Count} armors, {ItemManager.Instance.helmetInventory.Count} helmets");
    }
}
