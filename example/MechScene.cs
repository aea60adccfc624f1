// The mech scene: an ally mech (MechController with Rigidbody and ConstantForce gravity, two gun
// arms with three barrels) dropped onto the field, firing volleys at two targets, then stopped.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static EnemyScene;

public static class MechScene
{
    public static MechController Build()
    {
        Host.Reset();
        // The mech stays inactive until every field is set, and is switched on at the end of
        // Build.
        var mech = Host.Make("Mech", null, false, typeof(MechController), typeof(Rigidbody), typeof(ConstantForce));
        var m = mech.GetComponent<MechController>();
        (m.factoryPrefab, m.audioPlayerPrefab) = Services();
        m.bulletPrefab = HeroScene.Bullet();
        m.landingFxPrefab = Host.Prefab("LandingFx", typeof(ParticleSystem));
        m.landingFxPrefab.GetComponent<ParticleSystem>().playOnAwake = true;
        (m.rateOfFire, m.bloodyShotsLeftArm) = (0.25f, true);
        // The downward force of 30 stands in for gravity in the drop.
        mech.GetComponent<ConstantForce>().force = new Vector3(0, -30, 0);
        // Both names must be private instance fields of MechController. Each field's declared type
        // is used to fetch the matching component from the mech.
        foreach (var f in new[] { "rigidBody", "constantForceGravity" }.Select(n => typeof(MechController).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance)))
            f.SetValue(m, mech.GetComponent(f.FieldType));
        var points = new List<Transform>();
        // An arm hangs 3 up at the given x. Its barrels are spaced 0.3 apart and named by the
        // running count, giving the left arm Barrel0 and the right arm Barrel1 and Barrel2.
        Transform Arm(string name, float x, int barrels)
        {
            var arm = Child<Animator>(mech, name, x, 3, 0);
            arm.states = States("Spin:IsAttacking", "Idle:");
            arm.gameObject.AddComponent<ParticleSystem>();
            for (int i = 0; i < barrels; i++) points.Add(Child<ParticleSystem>(arm.gameObject, "Barrel" + points.Count, 0.3f * i, 0, 1).transform);
            return arm.transform;
        }
        // The left arm is built first, so spawn point 0 is on the left arm and points 1 and 2 are
        // on the right.
        var arms = new[] { m.leftArm = Arm("LeftArm", -1.5f, 1), m.rightArm = Arm("RightArm", 1.5f, 2) };
        m.gunAnimators = arms.Select(a => a.GetComponent<Animator>()).ToArray();
        m.bulletShells = arms.Select(a => a.GetComponent<ParticleSystem>()).ToArray();
        m.bulletSpawnPoints = points.ToArray();
        // Muzzle flashes follow the same order as the spawn points, one per barrel.
        m.muzzleFlashes = points.Select(p => p.GetComponent<ParticleSystem>()).ToArray();
        m.shadow = Child<Transform>(mech, "Shadow");
        m.playAudio = true;
        // Each assignment yields the string it stores, so one line sets the four sound names and
        // registers a clip for each.
        Clips(m.landingSoundName = "MechLand", m.gunFireSoundName = "MechGun", m.engineSoundName = "MechEngine", m.bulletShellDropSoundName = "Shells");
        mech.SetActive(true);
        return m;
    }

    public static void Play()
    {
        var m = Build();
        string Guns() => $"flashes {m.muzzleFlashes.Count(p => p.isPlaying)}, shells {m.bulletShells.Count(p => p.emission.enabled)}, sounds {Audio()}";
        string Audio() => string.Join(" ", new[] { m.landingSoundName, m.gunFireSoundName, m.engineSoundName, m.bulletShellDropSoundName }.Select(s => $"{s}:{Sounds(s)}{(Playing(s) ? "+" : "")}"));
        // The mech is dropped from (5,20,9) with (2,0,3) as the second point.
        m.PrepareAndDrop(new Vector3(5, 20, 9), new Vector3(2, 0, 3));
        Say($"PrepareAndDrop((5,20,9), (2,0,3)): at {m.transform.position}, shadow {m.shadow.gameObject.activeSelf}, sounds {Audio()} (+ playing)");
        // Ten frames pass before the first check, and then the position prints every 10 frames
        // until IsLanded is true.
        for (Host.Frames(10); !m.IsLanded; Host.Frames(10)) Say($"  at {m.transform.position}");
        Say($"landed at {m.transform.position}, shadow {m.shadow.gameObject.activeSelf}, landing fx {Count("LandingFx(Clone)")} at {GameObject.Find("LandingFx(Clone)").transform.position}, sounds {Audio()}");
        m.WeaponLookAt(new Vector3(-6, 0, 15), MechController.ArmType.LEFT);
        m.WeaponLookAt(new Vector3(8, 0, 15), MechController.ArmType.RIGHT);
        m.Attack();
        Say("WeaponLookAt left (-6,0,15), right (8,0,15); Attack every 0.25 s");
        // Over 36 frames, Skip(n) keeps only the bullets found after the n already reported, and n
        // grows by their number.
        for (int i = 0, n = 0; i < 36; i++, Host.Frame())
        {
            if (HeroScene.Bullets == n) continue;
            var b = Object.FindObjectsOfType<BulletMeta>().Skip(n).ToList();
            n += b.Count;
            Say($"  volley to {string.Join(", ", b.Select(x => $"{x.targetBoard.position} blood {x.collisionFx.activeSelf}"))}; guns {m.gunAnimators[0].currentState}, arms yaw {m.leftArm.eulerAngles.y:F0}/{m.rightArm.eulerAngles.y:F0}, {Guns()}");
        }
        m.StopAttack();
        Say($"StopAttack: {Guns()}");
        // The component is disabled after StopAttack, and the sounds are printed straight away.
        m.enabled = false;
        Say($"disabled: sounds {Audio()}");
    }
}
