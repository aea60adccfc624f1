/*
 * Exercises the hero controller built by HeroScene: loading the model and weapon from resources,
 * firing, aiming, getting hurt, dying and the test keys. Host.Frame, Frames and Run advance time
 * so that the fire interval, the flinch and turning can be seen. Sounds are counted by clip name
 * through EnemyScene, and the flinch of HeroScene.enemy shows that a shot landed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests
{
    static int Sounds(string clip) => EnemyScene.Sounds(clip);

    [Fact]
    public void LoadsFromResourcesSwapsWeaponAndResets()
    {
        var c = HeroScene.Build();
        var pistol = c.weaponModel;
        Assert.Equal(c.transform, c.heroModel.transform.parent);
        Assert.Equal("Hand", pistol.transform.parent.name);
        Assert.Equal(c.targetHelper.target, c.heroModel.aimIK.solver.target);
        Assert.Equal(pistol.aimTransform, c.heroModel.aimIK.solver.transform);
        Assert.True(c.heroModel.animator.GetBool("UsePistol"));
        Assert.True(c.LoadHeroModelAndWeapon("", "Weapons/Minigun"));
        // The swap destroys the old weapon model, which this check sees through Unity's == on
        // destroyed objects.
        Assert.True(pistol == null);
        Assert.Equal("Hip", c.weaponModel.transform.parent.name);
        // A path with no resource returns false and logs 'Debug Null: ' followed by the path.
        Assert.False(c.LoadWeaponModel("Weapons/Nope"));
        Assert.Contains("Debug Null: Weapons/Nope", Debug.messages);
        c.Die();
        Host.Frame();
        // Reset after Die clears the death flag, turns aim IK and body rotation back on and keeps
        // the minigun's animator flag.
        c.Reset();
        Host.Frame();
        var a = c.heroModel.animator;
        Assert.True(!c.IsDead && !a.GetBool("IsDead") && a.GetBool("UseMinigun") && !a.GetBool("UsePistol"));
        Assert.True(c.heroModel.aimIK.enabled && c.bodyRotateScript.enabled);
        var p = Host.Prefab("Bare", typeof(HeroController));
        var h = p.GetComponent<HeroController>();
        (h.factoryPrefab, h.audioPlayerPrefab, h.targetHelperPrefab) = (c.factoryPrefab, c.audioPlayerPrefab, c.targetHelperPrefab);
        Assert.True(Object.Instantiate(p).GetComponent<HeroController>().LoadHeroModelAndWeapon("Heroes/Soldier", "Weapons/Pistol"));
    }

    [Fact]
    public void AttackFiresEveryRateOfFireAtTheTargetAndStopAttackEndsTheLoop()
    {
        var c = HeroScene.Build();
        c.bloodyShots = false;
        c.SetTarget(HeroScene.enemy.transform);
        c.Attack();
        Host.Frame();
        var b = Object.FindObjectsOfType<BulletMeta>().Single();
        Assert.Equal(0, Vector3.Distance(c.weaponModel.bulletSpawnPoint.position, b.transform.position), 3);
        Assert.True(Vector3.Angle(b.transform.forward, c.targetHelper.target.position - b.transform.position) < 0.1f);
        Assert.Equal(0, Vector3.Distance(HeroScene.enemy.transform.position, b.targetBoard.position), 3);
        Assert.False(b.collisionFx.activeSelf);
        Assert.True(c.weaponModel.muzzleFlash.isPlaying);
        Assert.Equal("Shoot", c.heroModel.animator.currentState);
        Assert.Equal(1, Sounds("Pistol"));
        // The count stays at 1 for five more frames and reaches 2 by the seventh, so the next shot
        // waits for the rate-of-fire interval.
        Host.Frames(5);
        Assert.Equal(1, HeroScene.Bullets);
        Host.Frames(2);
        Assert.Equal(2, HeroScene.Bullets);
        Assert.True(HeroScene.enemy.IsFlinching);
        Assert.False(c.LoadBulletModel("Fx/Bulet"));
        Assert.Contains("Debug Null: Fx/Bulet", Debug.messages);
        c.rateOfFire = 0.01f;
        c.LoadWeaponModel("Weapons/Minigun");
        // With rateOfFire at 0.01, shorter than a frame, firing continues, and the minigun plays
        // one looping sound rather than one sound per shot.
        Host.Frames(30);
        Assert.Equal(31, HeroScene.Bullets);
        Assert.Equal(1, Sounds("MinigunLoop"));
        Assert.True(EnemyScene.Playing("MinigunLoop") && c.weaponModel.movingParts.enabled);
        // StopAttack ends the loop sound and the muzzle flash, and the bullet count stops rising.
        c.StopAttack();
        Host.Frame();
        Assert.False(EnemyScene.Playing("MinigunLoop") || c.weaponModel.muzzleFlash.isPlaying);
        Assert.Equal(31, HeroScene.Bullets);
    }

    [Fact]
    public void AimsTurnsAboutTheVerticalAndFindsEnemies()
    {
        var c = HeroScene.Build();
        c.findTargetAutomatically = true;
        c.SetTarget(new Vector3(5, 3, 5));
        Host.Frame();
        c.LookAtTarget();
        // Turning is only about the vertical. A target at (5, 3, 5) seen from the origin gives
        // atan2(5, 5) = 45 degrees, and the height 3 is ignored.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 45, 0), c.heroModel.transform.rotation) < 0.01f);
        c.SetTarget((Transform)null);
        Host.Frame();
        c.LookAtTarget();
        // With no target and findTargetAutomatically on, the hero turns toward the scene's enemy.
        Assert.Equal(21.8f, c.heroModel.transform.eulerAngles.y, 1);
        c.Attack();
        Host.Frame();
        c.SetTarget(new Vector3(5, 3, 5));
        Host.Run(0.6f);
        // An explicit point target takes priority over the enemy, so shots fired over 0.6 s do not
        // make the enemy flinch.
        Assert.False(HeroScene.enemy.IsFlinching);
        c.StopAttack();
        c.AimAt(new Vector3(10, 0, 0));
        Host.Frames(5);
        // AimAt turns the controller gradually: after five frames the yaw is still 0, and after
        // 1.5 s it nears the 90 degrees at which (10, 0, 0) lies.
        Assert.Equal(0f, c.transform.eulerAngles.y, 3);
        Host.Run(1.5f);
        Assert.Equal(0, Vector3.Distance(new Vector3(10f, 0f, 0f), c.targetHelper.target.position), 3);
        Assert.InRange(c.transform.eulerAngles.y, 70f, 90f);
    }

    [Fact]
    public void HurtFlinchesAndDieTurnsAimOff()
    {
        var c = HeroScene.Build();
        Assert.False(c.LoadBloodFx("Fx/Blod"));
        c.Hurt();
        var blood = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "Blood(Clone)");
        Assert.Equal(0, Vector3.Distance(c.bloodSpawnPoint.position, blood.transform.position), 3);
        Assert.Equal(1, Sounds("HeroHurt"));
        Host.Frame();
        Assert.True(c.IsFlinching && !c.heroModel.aimIK.enabled && !c.bodyRotateScript.enabled);
        Assert.Equal("Hurt", c.heroModel.animator.currentState);
        Host.Run(0.3f);
        // The flinch ends within 0.3 s and restores aim IK and body rotation.
        Assert.True(!c.IsFlinching && c.heroModel.aimIK.enabled && c.bodyRotateScript.enabled);
        c.Die();
        // The second Die is ignored, so the death sound is counted once.
        c.Die();
        Host.Frame();
        Assert.True(c.IsDead && !c.heroModel.aimIK.enabled && !c.bodyRotateScript.enabled);
        Assert.Equal("Dead", c.heroModel.animator.currentState);
        Assert.Equal(1, Sounds("HeroDie"));
    }

    [Fact]
    public void TestKeysDriveTheHeroAndOutlineIsAddedOnce()
    {
        var c = HeroScene.Build();
        c.useInput = c.findTargetAutomatically = true;
        Input.Press(KeyCode.LeftControl);
        Host.Frames(2);
        Assert.True(c.IsAttacking);
        Assert.Equal(1, HeroScene.Bullets);
        Input.Release(KeyCode.LeftControl);
        Input.Press(KeyCode.Space);
        Host.Frame();
        Assert.False(c.IsAttacking);
        Assert.Equal(2, HeroScene.Bullets);
        Input.Press(KeyCode.H);
        Host.Frame();
        Assert.True(c.IsFlinching);
        Input.Press(KeyCode.D);
        Host.Frame();
        Assert.True(c.IsDead);
        c.useOutline = true;
        Host.Frames(3);
        var r = c.heroModel.skinnedMeshRenderer;
        // Three frames with useOutline on still leave one Outline material, so the material is
        // added once and not every frame.
        Assert.Equal(new[] { "Skin", "Outline" }, r.sharedMaterials.Select(m => m.name));
        c.useOutline = false;
        Host.Frame();
        Assert.Equal(new[] { "Skin" }, r.sharedMaterials.Select(m => m.name));
    }
}
