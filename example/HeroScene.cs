// The hero scene: a hero (HeroController with BodyRotate) that loads a soldier model, a pistol,
// bullets and blood from Resources, fires at a zombie, swaps to a minigun, aims, is hurt and dies.
using System.Collections.Generic;
using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using static EnemyScene;

public static class HeroScene
{
    /// <summary>
    /// The enemy is static so that Play can read the enemy that Build created.
    /// </summary>
    public static EnemyController enemy;

    /// <summary>
    /// The weapon is registered as "Weapons/" plus its name. That key is what the hero's weapon
    /// resource and LoadHeroModelAndWeapon refer to.
    /// </summary>
    static WeaponModel Weapon(string name, WeaponModel.WEAPON_TYPE type)
    {
        var w = Host.Prefab(name, typeof(WeaponModel)).GetComponent<WeaponModel>();
        w.weaponType = type;
        // The chained assignment makes the bullet spawn point and the aim transform one child, 0.6
        // forward.
        w.bulletSpawnPoint = w.aimTransform = Child<Transform>(w.gameObject, "SpawnPoint", 0, 0, 0.6f);
        w.muzzleFlash = Child<ParticleSystem>(w.gameObject, "MuzzleFlash", 0, 0, 0.6f);
        Resources.Add("Weapons/" + name, w.gameObject);
        return w;
    }

    // A bullet: BulletMeta with its targetBoard and collisionFx children.
    public static GameObject Bullet()
    {
        // MechScene builds its bullet prefab with this same method.
        var b = Host.Prefab("Bullet", typeof(BulletMeta)).GetComponent<BulletMeta>();
        b.targetBoard = Child<Transform>(b.gameObject, "TargetBoard");
        b.collisionFx = Child<ParticleSystem>(b.gameObject, "CollisionFx").gameObject;
        return b.gameObject;
    }

    static GameObject Soldier()
    {
        var m = Host.Prefab("Soldier", typeof(HeroModel), typeof(Animator), typeof(AimIK)).GetComponent<HeroModel>();
        m.animator = m.GetComponent<Animator>();
        // The list ends with "Idle:" as the default state, and each other state is entered through
        // its named parameter.
        m.animator.states = States("Dead:IsDead", "Hurt:IsHurt", "Shoot:Shoot", "ShootLoop:ShootLoop", "Minigun:UseMinigun", "Pistol:UsePistol", "Idle:");
        m.aimIK = m.GetComponent<AimIK>();
        m.defaultAimIkAxis = Vector3.forward;
        m.skinnedMeshRenderer = Child<SkinnedMeshRenderer>(m.gameObject, "Body", 0, 1, 0);
        m.skinnedMeshRenderer.sharedMaterials = new[] { new Material("Skin") };
        // The Hand child is both the GunMount and its own default mount. Weapons without a special
        // entry go straight onto it.
        var g = m.gunMount = Child<GunMount>(m.gameObject, "Hand", 0.3f, 1.4f, 0.3f);
        g.defaultMount = g.transform;
        var hip = Child<Transform>(m.gameObject, "Hip", 0.3f, 1, 0.2f);
        // Only a weapon named "Minigun" is moved to the Hip mount.
        g.specialMounts = new List<GunMount.SpecialiseMount> { new GunMount.SpecialiseMount { weaponPrefabName = "Minigun", mount = hip } };
        return m.gameObject;
    }

    public static HeroController Build()
    {
        Host.Reset();
        var (factory, audio) = Services();
        Resources.Add("Heroes/Soldier", Soldier());
        Weapon("Pistol", WeaponModel.WEAPON_TYPE.PISTOL);
        var w = Weapon("Minigun", WeaponModel.WEAPON_TYPE.MINIGUN);
        // Of the two weapons, only the minigun gets fixRecoil.
        w.fixRecoil = true;
        // The barrels start disabled, so Play's "barrels turning" check shows whether firing
        // enables them.
        var barrels = w.movingParts = Child<MovingParts>(w.gameObject, "Barrels", 0, 0, 0.3f);
        (barrels.part, barrels.angle, barrels.enabled) = (barrels.transform, new Vector3(0, 0, 720), false);
        Resources.Add("Fx/Bullet", Bullet());
        var blood = Host.Prefab("Blood", typeof(ParticleSystem));
        // With playOnAwake set, each blood copy plays as soon as it is spawned.
        blood.GetComponent<ParticleSystem>().playOnAwake = true;
        Resources.Add("Fx/Blood", blood);
        // These names match the clip fields given to the hero further down.
        Clips("HeroHurt", "HeroDie", "Pistol", "MinigunLoop");

        var helper = Host.Prefab("TargetHelper", typeof(TargetHelper)).GetComponent<TargetHelper>();
        var mover = helper.targetMover = Child<TargetMover>(helper.gameObject, "TargetMover");
        helper.target = mover.transform;
        mover.origin = helper.transform;
        (mover.minimumDistance, mover.SPEED_ROTATE, mover.SPEED_HEIGHT_ADJUST, mover.JOURNEY_TIME) = (2, 180, 4, 0.5f);
        // The mover starts 1.4 up and 5 ahead of its origin, the helper.
        mover.INITIAL_OFFSET = new Vector3(0, 1.4f, 5);

        Resources.Add("Zombies/Walker", MakeModelPrefab("Walker"));
        // The zombie is built from the same prefab helpers as EnemyScene, and placed at (4,0,10).
        enemy = Object.Instantiate(MakeControllerPrefab(factory, audio, "Zombies/Walker")).GetComponent<EnemyController>();
        enemy.transform.position = new Vector3(4, 0, 10);
        enemy.tag = "Enemy";

        // The hero stays inactive until all of its fields are set, and is switched on at the end
        // of Build.
        var hero = Host.Make("Hero", null, false, typeof(HeroController), typeof(BodyRotate));
        var c = hero.GetComponent<HeroController>();
        (c.factoryPrefab, c.audioPlayerPrefab, c.targetHelperPrefab, c.loadAutomatically) = (factory, audio, helper.gameObject, true);
        (c.heroModelResource, c.weaponModelResource, c.bulletModelResource, c.bloodFxResource) = ("Heroes/Soldier", "Weapons/Pistol", "Fx/Bullet", "Fx/Blood");
        // Blood spawns 1.5 above the hero's origin.
        c.bloodSpawnPoint = Child<Transform>(hero, "BloodPoint", 0, 1.5f, 0);
        c.outlineMaterial = new Material("Outline");
        // BodyRotate gets the controller back, so the two components refer to each other.
        var body = c.bodyRotateScript = hero.GetComponent<BodyRotate>();
        (body.heroController, body.angleDetect, body.turnTime) = (c, 20, 0.3f);
        (c.rateOfFire, c.flinchWhenHurt, c.flinchDuration, c.playAudio) = (0.1f, true, 0.25f, true);
        (c.hurtClip, c.dieClip, c.pistolFiringClip, c.miniGunFiringClip) = ("HeroHurt", "HeroDie", "Pistol", "MinigunLoop");
        hero.SetActive(true);
        return c;
    }

    /// <summary>
    /// The count looks for "Bullet(Clone)", the name Unity gives instantiated copies of the
    /// "Bullet" prefab.
    /// </summary>
    public static int Bullets => Count("Bullet(Clone)");
    public static void Play()
    {
        var c = Build();
        var m = c.heroModel;
        string State() => $"flinching {c.IsFlinching}, dead {c.IsDead}, aim {m.aimIK.enabled}, body rotate {c.bodyRotateScript.enabled}, anim {m.animator.currentState}";
        Host.Frame();
        // The parent name shows which mount the pistol ended up on.
        Say($"loaded {m.name}, {c.weaponModel.name} on {c.weaponModel.transform.parent.name}, anim {m.animator.currentState}, IK target {m.aimIK.solver.target.name}, aim {m.aimIK.solver.transform.name}");
        // "Weapons/Nope", "Fx/Bulet" and "Fx/Blod" were never registered, so these lines print
        // what the loaders return for unknown keys.
        Say($"LoadWeaponModel(\"Weapons/Nope\") {c.LoadWeaponModel("Weapons/Nope")}");
        Say($"LoadBulletModel(\"Fx/Bulet\") {c.LoadBulletModel("Fx/Bulet")}, LoadBloodFx(\"Fx/Blod\") {c.LoadBloodFx("Fx/Blod")}");
        // The chained assignment sets both flags to true.
        c.findTargetAutomatically = c.lookAtTargetAutomatically = true;
        c.Attack();
        Say("find target, look at it, Attack (pistol, every 0.1 s)");
        // Here n counts the bullets already reported. A continue still runs i++ and Host.Frame in
        // the loop header, so the loop always covers 24 frames.
        for (int i = 0, n = 0; i < 24; i++, Host.Frame())
        {
            if (Bullets == n) continue;
            // Entry n is the first bullet not yet reported, and n is advanced past it.
            var b = Object.FindObjectsOfType<BulletMeta>()[n++];
            Say($"  bullet at {b.transform.position} to {b.targetBoard.position}, blood {b.collisionFx.activeSelf}; model yaw {m.transform.eulerAngles.y:F1}, flash {c.weaponModel.muzzleFlash.isPlaying}, {m.animator.currentState}, sounds {Sounds("Pistol")}");
        }
        c.StopAttack();
        Say($"zombie flinching {enemy.IsFlinching}; LoadHeroModelAndWeapon(\"\", \"Weapons/Minigun\") {c.LoadHeroModelAndWeapon("", "Weapons/Minigun")}");
        // m is fetched again because the old local may still point at the model that was present
        // before the load.
        m = c.heroModel;
        c.Attack();
        // Half a second at a rate of fire of 0.1 s.
        Host.Run(0.5f);
        Say($"Attack 0.5 s: on {c.weaponModel.transform.parent.name}, anim {m.animator.currentState}, bullets {Bullets}, barrels turning {c.weaponModel.movingParts.enabled}, loop sounds {Sounds("MinigunLoop")}");
        c.StopAttack();
        Host.Frame();
        Say($"StopAttack: flash {c.weaponModel.muzzleFlash.isPlaying}, loop playing {Playing("MinigunLoop")}; AimAt (10,0,0)");
        // The automatic flags are turned off before AimAt, so the point given here is the only
        // aim.
        c.findTargetAutomatically = c.lookAtTargetAutomatically = false;
        c.AimAt(new Vector3(10, 0, 0));
        // This takes four samples, 20 frames apart, of the mover and the body yaw.
        for (int i = 0; i < 4; i++, Host.Frames(20)) Say($"  mover {c.targetHelper.target.position}, body yaw {c.transform.eulerAngles.y:F0}");
        c.Hurt();
        Host.Frame();
        Say($"Hurt: {State()}, blood {Count("Blood(Clone)")}");
        // A wait of 0.3 s is longer than the 0.25 s flinch duration.
        Host.Run(0.3f);
        Say($"0.3 s later: {State()}");
        // The outline stays on for two frames before its materials are read.
        c.useOutline = true;
        Host.Frames(2);
        Say($"useOutline: materials {string.Join(",", m.skinnedMeshRenderer.sharedMaterials.Select(x => x.name))}");
        c.useOutline = false;
        c.useInput = true;
        // Space is held for one frame and released before D is pressed. useInput was turned on
        // first.
        Input.Press(KeyCode.Space);
        Host.Frame();
        Input.Release(KeyCode.Space);
        Input.Press(KeyCode.D);
        Host.Frame();
        c.Die();
        Say($"outline off, keys Space, D, then Die(): materials {m.skinnedMeshRenderer.sharedMaterials.Length}, bullets {Bullets}, {State()}, HeroDie sounds {Sounds("HeroDie")}");
        // The state is printed after Reset and one frame, to set against the state printed after
        // Die.
        c.Reset();
        Host.Frame();
        Say($"Reset: {State()}");
    }
}
