/*
 * Drives the battle and chase scenes frame by frame through Host and checks the zombie life cycle
 * end to end. It covers spawning through the pool, the order of targets, attack hits, damage
 * spread and criticals, payment and drops on death, reuse by the pool, and jumps onto the vehicle.
 * Private zombie state is read by field name through ZombieKit.Field, and each test builds its
 * scene afresh.
 */
using System;
using System.Linq;
using PathologicalGames;
using TMPro;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Steps at most seconds * 60 frames and stops early once done holds, then asserts done so that
    /// a timeout fails the test; the default of 20 allows 1200 frames and 0.1 allows only 6.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds = 20)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Host.Frame();
        }
        Assert.True(done());
    }

    /// <summary>
    /// Reads the private currTarget field by its name, so renaming that field breaks these tests at
    /// run time rather than at compile time.
    /// </summary>
    static Transform Target(EnemyZombie z) => ZombieKit.Field<Transform>(z, "currTarget");
    static EnemyController Controller(EnemyZombie z) => z.GetComponentInChildren<EnemyController>();
    static SpawnPool UI => PoolManager.Pools["UI"];

    [Fact]
    public void SpawnerSpawnsZombiesThroughThePoolWithModelHpAndBar()
    {
        var spawner = BattleScene.Build();
        Host.Frame();
        var z = Assert.Single(spawner.zombies);
        Assert.True(z.gameObject.activeInHierarchy);
        Assert.Equal(EnemyZombie.AiState.Moving, z.GetCurrentState());
        Assert.Equal(100, z.GetHP());
        var model = Assert.Single(Controller(z).GetComponentsInChildren<EnemyModel>());
        Assert.Contains(spawner.models, m => model.name == m.name + "(Clone)");
        var bar = HealthBarManager.Instance.GetComponentInChildren<HoverBar>();
        Host.Run(1);
        Assert.Equal(z.transform.position + bar.offset, bar.transform.position);
        Assert.Equal(1f, bar.value);
    }

    [Fact]
    public void BossAtWaveThreeMultipliesHpDamageAndReward()
    {
        var spawner = BattleScene.Build();
        spawner.zombiePrefab.GetComponent<EnemyZombie>().zombieType = EnemyZombie.ZombieType.Boss;
        GameController.Instance.currentWave = 3;
        Host.Frame();
        var z = spawner.zombies[0];
        // Expected values scale 100 hit points, 5 damage and 10 gold by 10 and by the wave raised
        // to 1.3, 1.2 and 1.1: 1000 * 3^1.3 is about 4171.2, 50 * 3^1.2 about 186.9 and 100 *
        // 3^1.1 about 334.8, compared to six decimal places.
        Assert.Equal(10 * 100 * Math.Pow(3, 1.3), z.GetHP(), 6);
        Assert.Equal(10 * 5 * Math.Pow(3, 1.2), ZombieKit.Field<double>(z, "attackdamage"), 6);
        z.Damage(1e6);
        Host.Frame();
        Assert.Equal(10 * 10 * Math.Pow(3, 1.1), GameController.Instance.currentGold, 6);
    }

    [Fact]
    public void ZombieHeadsForWallFaceThenAllyThenActiveMech()
    {
        var spawner = BattleScene.Build();
        var hm = HeroManager.Instance;
        Host.Frames(2);
        var z = spawner.zombies[0];
        Assert.Same(hm.forwardWall.transform, Target(z));
        Assert.Equal(new Vector3(-3, 0, 0), z.GetComponent<NavMeshAgent>().destination);
        RunUntil(() => z.GetCurrentState() == EnemyZombie.AiState.Attacking);
        hm.forwardWall.Damage(1000);
        RunUntil(() => Target(z) && Target(z).GetComponent<Ally>());
        hm.allyMech.gameObject.SetActive(true);
        RunUntil(() => Target(z) == hm.allyMech.transform, 0.1f);
    }

    [Fact]
    public void WithNoLivingAllyZombieIdlesInPlaceAndRetries()
    {
        var spawner = BattleScene.Build();
        HeroManager.Instance.allies.ForEach(a => a.Damage(1000));
        Host.Frame();
        var z = spawner.zombies[0];
        Vector3 start = z.transform.position;
        Host.Run(1);
        Assert.Null(Target(z));
        Assert.Equal(start, z.transform.position);
        Assert.Equal(EnemyZombie.AiState.Idle, z.GetCurrentState());
        Host.Frame();
        Assert.Equal(EnemyZombie.AiState.Idle, z.GetCurrentState());
        // Once a living ally exists, the retry succeeds within 6 frames and picks the wall face
        // first, not the new ally.
        HeroManager.Instance.allies.Add(ZombieKit.Unit<Ally>("Ally3", null, new Vector3(0, 0, -3), 40));
        RunUntil(() => Target(z) == HeroManager.Instance.forwardWall.transform, 0.1f);
    }

    [Fact]
    public void AttackHitFrameTakesAttackDamageOffTheWall()
    {
        var spawner = BattleScene.Build();
        Host.Frame();
        var z = spawner.zombies[0];
        RunUntil(() => z.GetCurrentState() == EnemyZombie.AiState.Attacking);
        // The wall reads 60 at 0.6 s into the attack and 55 at 1.0 s, so exactly one hit of 5
        // lands in between.
        Host.Run(0.6f);
        Assert.Equal(60, HeroManager.Instance.forwardWall.GetHP());
        Host.Run(0.4f);
        Assert.Equal(55, HeroManager.Instance.forwardWall.GetHP());
    }

    [Fact]
    public void AttackStopsWhenAllyDiesOrMechComesIn()
    {
        var spawner = BattleScene.Build();
        var hm = HeroManager.Instance;
        hm.forwardWall.Damage(1000);
        Host.Frame();
        var z = spawner.zombies[0];
        RunUntil(() => z.GetCurrentState() == EnemyZombie.AiState.Attacking);
        var first = Target(z).GetComponent<Ally>();
        first.Damage(1000);
        // After the target ally dies, the zombie retargets within 6 frames, and the dead ally's
        // hit points stay unchanged while the zombie attacks again.
        RunUntil(() => Target(z) != first.transform, 0.1f);
        double hpBefore = first.GetHP();
        RunUntil(() => z.GetCurrentState() == EnemyZombie.AiState.Attacking);
        Assert.Equal(hpBefore, first.GetHP());
        hm.allyMech.gameObject.SetActive(true);
        Host.Frame();
        Assert.NotEqual(EnemyZombie.AiState.Attacking, z.GetCurrentState());
        Assert.False(Controller(z).IsAttacking);
        RunUntil(() => Target(z) == hm.allyMech.transform, 0.1f);
    }

    [Fact]
    public void DamageSpreadsShowsNumberFlinchesAndLandsAfterDelay()
    {
        var spawner = BattleScene.Build();
        Host.Frame();
        var z = spawner.zombies[0];
        z.Damage(50);
        double dealt = 100 - z.GetHP();
        // A hit of 50 may land plain or critical, so the bounds take in both, and the floating
        // number must show the exact amount dealt in Util.ConvertToBignum format.
        Assert.InRange(dealt, 45, 112);
        var text = UI.GetComponentInChildren<TextMeshProUGUI>();
        Assert.Equal(Util.ConvertToBignum(dealt), text.text);
        Assert.True(Controller(z).IsFlinching);
        double hp = z.GetHP();
        // With a half-second delay, hit points are unchanged at 0.45 s and lower by 0.55 s.
        z.Damage(10, 0.5f);
        Host.Run(0.45f);
        Assert.Equal(hp, z.GetHP());
        Host.Run(0.1f);
        Assert.True(z.GetHP() < hp);
    }

    [Fact]
    public void AboutOneHitInFiveCritsDoubleAndBossesDoNotFlinch()
    {
        var spawner = BattleScene.Build();
        spawner.zombiePrefab.GetComponent<EnemyZombie>().zombieType = EnemyZombie.ZombieType.Boss;
        GameData.Instance.rounddata.ZombieHP = 1e6;
        Host.Frame();
        var z = spawner.zombies[0];
        int crits = 0;
        for (int i = 0; i < 200; i++)
        {
            double hp = z.GetHP();
            z.Damage(100);
            double dealt = hp - z.GetHP();
            // A red floating number marks a critical hit: plain hits must deal 90 to 112 and red
            // ones 180 to 222, about twice as much.
            bool red = UI.GetComponentsInChildren<TextMeshProUGUI>().Last().color == Color.red;
            Assert.InRange(dealt, red ? 180 : 90, red ? 222 : 112);
            crits += red ? 1 : 0;
        }
        // At one in five, 200 hits give about 40 criticals, and the range of 25 to 55 allows for
        // chance.
        Assert.InRange(crits, 25, 55);
        Assert.False(Controller(z).IsFlinching);
    }

    [Fact]
    public void DeathPaysOnceDropsCoinsAndPoolReusesZombieAfresh()
    {
        var spawner = BattleScene.Build();
        GameData.Instance.rounddata.DropChance = 1;
        Host.Frame();
        var z = spawner.zombies[0];
        z.Damage(1000);
        Host.Frame();
        // Damaging the corpse again must not pay a second time, so gold stays at the 10 from one
        // kill.
        z.Damage(1000);
        Host.Frame();
        Assert.Equal(EnemyZombie.AiState.Dead, z.GetCurrentState());
        Assert.Equal(10, GameController.Instance.currentGold);
        var im = ItemManager.Instance;
        Assert.Equal(1, im.weaponInventory.Count + im.armorInventory.Count + im.helmetInventory.Count);
        Assert.Contains(UI.GetComponentsInChildren<Transform>(), t => t.name == "CoinFX(Clone)");
        Assert.Equal(new[] { z }, spawner.deadzombies);
        Assert.DoesNotContain(z, spawner.zombies);
        Assert.True(Controller(z).IsDead);
        // The dead zombie stays active until between 3.4 and 3.6 s after death, and then it leaves
        // the dead list.
        Host.Run(3.4f);
        Assert.True(z.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(z.gameObject.activeSelf);
        Assert.Empty(spawner.deadzombies);
        RunUntil(() => spawner.zombies.Count == 3);
        // The pool hands back the same object as the third spawn, reset to moving with 100 hit
        // points and a living controller, and the number of bars matches the three zombies.
        Assert.Same(z, spawner.zombies[2]);
        Assert.Equal(EnemyZombie.AiState.Moving, z.GetCurrentState());
        Assert.Equal(100, z.GetHP());
        Assert.False(Controller(z).IsDead);
        Assert.Equal(3, HealthBarManager.Instance.GetComponentsInChildren<HoverBar>().Length);
    }

    [Fact]
    public void ChaseZombiesJumpTheLinkToClingOrOntoTheVehicle()
    {
        var spawner = ChaseScene.Build();
        // After 7 s, one zombie has landed on the vehicle at height 1 and another clings to a
        // point with its agent disabled, both attacking, and the allies' total falling below 120
        // shows that they took damage.
        Host.Run(7);
        var landed = spawner.zombies.Find(z => ZombieKit.Field<bool>(z, "isOnVehicle"));
        var clung = spawner.zombies.Find(z => ZombieKit.Field<bool>(z, "isClinging"));
        Assert.Equal(EnemyZombie.AiState.Attacking, landed.GetCurrentState());
        Assert.Equal(1, landed.transform.position.y, 3);
        Assert.Equal(EnemyZombie.AiState.Attacking, clung.GetCurrentState());
        Assert.False(clung.GetComponent<NavMeshAgent>().enabled);
        Assert.Contains(GameEnvironment.Instance.clingPoints, p => p.user == clung.gameObject);
        Assert.True(HeroManager.Instance.allies.Sum(a => a.GetHP()) < 120);
    }

    [Fact]
    public void ChaseGroundZombieDoesNotFlinchAndIsThrownBackOnDeathEvenMidJump()
    {
        var spawner = ChaseScene.Build();
        Host.Frame();
        var z = spawner.zombies[0];
        z.Damage(10);
        Assert.False(Controller(z).IsFlinching);
        RunUntil(() => ZombieKit.Field<bool>(z, "isJumping"));
        z.Damage(1000);
        Host.Run(2);
        Assert.Equal(EnemyZombie.AiState.Dead, z.GetCurrentState());
        Assert.False(ZombieKit.Field<bool>(z, "isOnVehicle") || ZombieKit.Field<bool>(z, "isClinging"));
        // A zombie killed in mid jump ends dead and neither on the vehicle nor clinging, thrown
        // back at 7 times the opposite of the movement direction.
        Assert.Equal(-GameEnvironment.Instance.GetMovementDir() * 7, z.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void WithNoFreeClingPointEveryZombieLandsOnTheVehicle()
    {
        var spawner = ChaseScene.Build();
        // Giving every cling point a user leaves none free, so after 9 s every zombie must be on
        // the vehicle.
        GameEnvironment.Instance.clingPoints.ForEach(p => p.user = p.gameObject);
        Host.Run(9);
        Assert.All(spawner.zombies, z => Assert.True(ZombieKit.Field<bool>(z, "isOnVehicle")));
    }
}
