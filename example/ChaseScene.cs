// The chase: the vehicle drives along +z with two allies on its deck; zombies run after it from
// behind, reach the off-mesh link at its back and jump: onto a free cling point or onto the deck.
using System;
using UnityEngine;

public static class ChaseScene
{
    public static ZombieSpawner Build()
    {
        Host.Reset();
        // gameMode is a static, and it is set before any unit is made.
        GameController.gameMode = GameController.GameMode.CHASE;
        var root = ZombieKit.Managers("Chase");
        var heroes = root.GetComponent<HeroManager>();
        // The allies stand at y=1, the same height as the link's end on the deck below.
        heroes.allies.Add(ZombieKit.Unit<Ally>("Ally1", root, new Vector3(-0.8f, 1, 0.5f), 60));
        heroes.allies.Add(ZombieKit.Unit<Ally>("Ally2", root, new Vector3(0.8f, 1, 0.5f), 60));
        heroes.allyMech = ZombieKit.Unit<GameUnit>("Mech", root, new Vector3(0, 1, 2), 200, false);
        var env = root.GetComponent<GameEnvironment>();
        env.movementDir = Vector3.forward;
        // There is one cling point on each side, at x=-1 and x=1. Both are at height 1.2 and
        // z=-1.6, which is behind the allies at z=0.5 and toward the back of the vehicle.
        foreach (float x in new[] { -1f, 1f })
        {
            env.clingPoints.Add(Host.Make("ClingPoint", root, true, typeof(ClingPoint)).GetComponent<ClingPoint>());
            // The ^1 index picks the point just added, so each loop pass moves only its own cling
            // point.
            env.clingPoints[^1].transform.position = new Vector3(x, 1.2f, -1.6f);
        }
        // The link's start and end are children of the link object. The start sits on the ground
        // at z=-3 and the end on the deck at z=-1.2, y=1.
        var link = Host.Make("VehicleLink", root, true, typeof(OffMeshLink)).GetComponent<OffMeshLink>();
        link.startTransform = Host.Make("LinkStart", link.gameObject).transform;
        link.startTransform.position = new Vector3(0, 0, -3);
        link.endTransform = Host.Make("LinkEnd", link.gameObject).transform;
        link.endTransform.position = new Vector3(0, 1, -1.2f);
        // The spawn points at z=-8 lie behind the vehicle, since movementDir is +z. A zombie
        // covers 5 units to reach the link start at z=-3.
        var spawner = ZombieKit.Spawner(root, new Vector3(-1.5f, 0, -8), new Vector3(0, 0, -8), new Vector3(1.5f, 0, -8));
        spawner.zombieCount = 4;
        root.SetActive(true);
        return spawner;
    }

    public static void Play()
    {
        Build();
        Console.WriteLine("chase: the vehicle drives +z, its link runs from z=-3 on the ground to z=-1.2 on the deck");
        // The 12 s timeline fires its two 150 shots at 2 s and 6.9 s. The next shot at 7 s comes
        // only 0.1 s after the second one.
        ZombieKit.Play(12f,
            (2f, () => ZombieKit.Shoot(1, 150)),
            (6.9f, () => ZombieKit.Shoot(2, 150)),
            (7f, () => ZombieKit.Shoot(0, 30)),
            (9f, () => ZombieKit.Shoot(1, 30)));
    }
}
