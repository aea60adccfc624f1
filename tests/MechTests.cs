/*
 * Runs a MechScene mech through its drop, its landing and its two-armed attack, checking position,
 * landing effects, bullets, particles and sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MechTests
{
    [Fact]
    public void DropsLandsAndFiresVolleysAtBothTargets()
    {
        var m = MechScene.Build();
        var landing = new Vector3(2, 0, 3);
        m.PrepareAndDrop(new Vector3(5, 20, 9), landing);
        // The drop starts straight above the landing point: x and z come from landing, and only
        // the height 20 comes from the start point.
        Assert.Equal(0, Vector3.Distance(new Vector3(2f, 20f, 3f), m.transform.position), 3);
        Assert.False(m.shadow.gameObject.activeSelf);
        Host.Run(1.5f);
        Assert.True(m.IsLanded && m.shadow.gameObject.activeSelf);
        Assert.True(landing == m.transform.position);
        Assert.True(landing == Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "LandingFx(Clone)").transform.position);
        Assert.Equal(1, EnemyScene.Sounds("MechLand"));
        Vector3 left = new Vector3(-6, 0, 15), right = new Vector3(8, 0, 15);
        m.WeaponLookAt(left, MechController.ArmType.LEFT);
        m.WeaponLookAt(right, MechController.ArmType.RIGHT);
        m.Attack();
        // Spawn positions are read before the frame, so each bullet can be compared with where its
        // spawn point stood when it fired.
        var at = m.bulletSpawnPoints.Select(p => p.position).ToList();
        Host.Frame();
        var b = Object.FindObjectsOfType<BulletMeta>();
        Assert.True(at.SequenceEqual(b.Select(x => x.transform.position)));
        // The first bullet aims at the left target and the others at the right, and only the first
        // has its collision effect on.
        Assert.True(b.Select((x, i) => x.targetBoard.position - (i == 0 ? left : right)).All(d => d.magnitude < 1e-3f));
        Assert.Equal(new[] { true, false, false }, b.Select(x => x.collisionFx.activeSelf));
        Assert.True(m.muzzleFlashes.All(p => p.isPlaying) && m.bulletShells.All(p => p.emission.enabled));
        Assert.True(EnemyScene.Playing("MechGun") && EnemyScene.Playing("MechEngine"));
        Host.Run(0.9f);
        Assert.Equal(12, HeroScene.Bullets);
        Assert.True(Vector3.Angle(m.leftArm.forward, left - m.leftArm.position) < 5);
        Assert.True(Vector3.Angle(m.rightArm.forward, right - m.rightArm.position) < 5);
        m.StopAttack();
        // StopAttack acts at once, without a frame, while the engine sound stops only when the
        // component is disabled.
        Assert.False(m.muzzleFlashes.Any(p => p.isPlaying) || m.bulletShells.Any(p => p.emission.enabled) || EnemyScene.Playing("MechGun"));
        m.enabled = false;
        Assert.False(EnemyScene.Playing("MechEngine"));
    }
}
