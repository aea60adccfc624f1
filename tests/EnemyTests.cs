/*
 * Checks the enemy controller directly: loading and replacing models, the animator parameters it
 * sets for moving, attacking, flinching and dying, transform control during platform and ledge
 * jumps, and the timing of attack hit events.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void LoadsModelsSetsOneCoreBoolAttacksFlinchesAndDies()
    {
        var c = EnemyScene.Build();
        var walker = c.GetComponentInChildren<EnemyModel>();
        Assert.Equal(c.transform, walker.transform.parent);
        c.LoadModel(EnemyScene.MakeModelPrefab("Crawler"));
        var crawler = c.GetComponentInChildren<EnemyModel>();
        // The old model compares equal to null because UnityEngine.Object's == counts a destroyed
        // object as null.
        Assert.True(walker == null);
        Assert.Equal("Crawler(Clone)", crawler.name);
        var a = EnemyScene.Anim(c);
        string[] core = { "IsIdle", "IsWalking", "IsRunning", "IsLedgeIdle" };
        c.Run();
        // Running sets IsRunning and leaves the other three core bools false.
        Assert.Equal(new[] { "IsRunning" }, core.Where(a.GetBool));
        c.SetAttackSpeed(3);
        Assert.Equal(2f, a.GetFloat("AttackSpeed"), 4);
        Assert.Equal(3.4f, a.GetFloat("AttackSpeedLedge"), 4);
        c.Attack();
        c.flinchWhenHurt = false;
        c.Hurt();
        Assert.True(!c.IsFlinching && a.GetBool("IsAttacking"));
        Assert.Equal(1, EnemyScene.Sounds("ZombieHurt"));
        c.flinchWhenHurt = true;
        // The flinch from OnHurt starts later than 3 frames but by 7, and within 0.3 s it ends and
        // attacking resumes.
        c.transform.SendMessage("OnHurt");
        Host.Frames(3);
        Assert.False(c.IsFlinching);
        Host.Frames(4);
        Assert.True(c.IsFlinching && !a.GetBool("IsAttacking"));
        Host.Run(0.3f);
        Assert.True(!c.IsFlinching && a.GetBool("IsAttacking"));
        c.Die();
        // Dying twice still plays the death sound only once.
        c.Die();
        Host.Frame();
        Assert.Equal("Die", a.currentState);
        Assert.Equal(1, EnemyScene.Sounds("ZombieDie"));
        var p = EnemyScene.MakeControllerPrefab(c.factoryPrefab, c.audioPlayerPrefab, "Zombies/Runner");
        p.GetComponent<EnemyController>().loadAutomatically = false;
        var bare = Object.Instantiate(p).GetComponent<EnemyController>();
        // With automatic loading turned off, the copy loads its model only when LoadModel is
        // called, and that call returns true.
        Assert.True(bare.LoadModel());
        bare.Run();
        Assert.True(EnemyScene.Anim(bare).GetBool("IsRunning"));
    }

    [Fact]
    public void JumpsCarryTheTransformAlongTheArcAndLandExactly()
    {
        var c = EnemyScene.Build();
        var t = c.transform;
        c.Attack();
        c.PlatformJumpGrantTransformControl(t, new Vector3(0, 0, 4), Quaternion.Euler(0, 90, 0), EnemyController.CORE_ANIMATION_BEHAVIOR.WALK);
        // The jump takes 36 frames: at 18, halfway, the transform is at the top of the arc at (0,
        // 3, 2), and at 36 it lands exactly on (0, 0, 4) with the target rotation.
        Host.Frames(18);
        Assert.Equal(0, Vector3.Distance(new Vector3(0f, 3f, 2f), t.position), 3);
        Assert.False(c.shadow.activeSelf || EnemyScene.Anim(c).GetBool("IsAttacking"));
        Host.Frames(18);
        Assert.Equal(0, Vector3.Distance(new Vector3(0f, 0f, 4f), t.position), 3);
        Assert.True(Quaternion.Euler(0, 90, 0) == t.rotation);
        Assert.True(c.IsLanded && c.IsWalking && !c.IsGrantedTransformControls && c.shadow.activeSelf);
        Assert.True(EnemyScene.Anim(c).GetBool("IsAttacking"));
        c.interpolationTypeLedgeJump = EnemyController.JUMP_INTERPOLATION_TYPE.SLERP;
        c.LedgeJumpGrantTransformControl(t, new Vector3(0, 3, 8), Quaternion.identity);
        Host.Frames(36);
        // The ledge jump toward (0, 3, 8) stops at (0, 1, 7.5) in ledge idle, and the shadow hides
        // one frame later.
        Assert.Equal(0, Vector3.Distance(new Vector3(0f, 1f, 7.5f), t.position), 3);
        Assert.True(c.IsLedged && c.IsLedgeIdling && !c.IsGrantedTransformControls);
        Host.Frame();
        Assert.False(c.shadow.activeSelf);
        c.PlatformJumpGrantTransformControl(t, new Vector3(0, 0, 4), Quaternion.identity);
        Host.Frames(36);
        Assert.True(c.IsLanded && !c.IsLedged && c.shadow.activeSelf);
    }

    [Fact]
    public void AttackStateRaisesTheHitOncePerLoopAtTheMark()
    {
        var c = EnemyScene.Build();
        var hits = new System.Collections.Generic.List<float>();
        c.OnAttackAnimationHit += () => hits.Add(Time.time);
        c.SetAttackSpeed(1.5f);
        c.Attack();
        Host.Run(2f);
        // At attack speed 1.5, the interval between hits is about 0.667 s, or 1 / 1.5, so 2 s hold
        // three hits with the first near 0.5 s; the times are checked to one decimal.
        Assert.Equal(3, hits.Count);
        Assert.Equal(0.5f, hits[0], 1);
        Assert.Equal(0.6667f, hits[1] - hits[0], 1);
    }
}
