// The enemy scene: a zombie (EnemyController loading its model from Resources, a shadow and a hand
// pivot for ledges) animated, attacking, hurt, jumping onto a platform and a ledge, then killed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class EnemyScene
{
    // A child at (x,y,z) carrying T.
    public static T Child<T>(GameObject parent, string name, float x = 0, float y = 0, float z = 0) where T : Component
    {
        // When T is Transform, no extra component type is passed, because every GameObject already
        // has one. GetComponent<Transform> then returns the object's own transform.
        var go = Host.Make(name, parent, true, typeof(T) == typeof(Transform) ? new System.Type[0] : new[] { typeof(T) });
        // The position is local, so (x,y,z) is measured from the parent.
        go.transform.localPosition = new Vector3(x, y, z);
        return go.GetComponent<T>();
    }

    // Animator states from "Name:condition" (no condition: the default state).
    public static List<AnimatorState> States(params string[] specs) =>
        specs.Select(s => new AnimatorState { name = s.Split(':')[0], condition = s.Split(':')[1] }).ToList();

    // A zombie model: EnemyModel with its Animator; the attack state raises the hit at 75%.
    public static GameObject MakeModelPrefab(string name)
    {
        var m = Host.Prefab(name, typeof(EnemyModel), typeof(Animator));
        var a = m.GetComponent<EnemyModel>().animator = m.GetComponent<Animator>();
        // The order matters: index 4 is Attack, which the next two lines set up.
        a.states = States("Die:IsDead", "Hurt:Hurt", "Jump:Jump", "LedgeJump:LedgeJump", "Attack:IsAttacking", "Run:IsRunning", "Walk:IsWalking", "LedgeIdle:IsLedgeIdle", "Idle:");
        (a.states[4].length, a.states[4].speedParameter) = (0.6666667f, "AttackSpeed");
        // The behaviour is attached only to the Attack state.
        a.states[4].behaviours.Add(ScriptableObject.CreateInstance<StateMachineSendAttack>());
        return m;
    }

    // A zombie controller that loads modelResource when it wakes; it plays "ZombieHurt" and "ZombieDie".
    public static GameObject MakeControllerPrefab(GameObject factory, GameObject audio, string modelResource)
    {
        var p = Host.Prefab("Zombie", typeof(EnemyController));
        var c = p.GetComponent<EnemyController>();
        (c.factoryPrefab, c.audioPlayerPrefab, c.loadAutomatically, c.enemyModelResource) = (factory, audio, true, modelResource);
        // Child<Transform> returns a Transform, and .gameObject is taken from it because shadow
        // holds a GameObject.
        c.shadow = Child<Transform>(p, "Shadow").gameObject;
        // The hand pivot sits 2 up and 0.5 forward, at local (0,2,0.5).
        c.handLedgePivot = Child<Transform>(p, "HandPivot", 0, 2, 0.5f);
        (c.flinchWhenHurt, c.flinchDelay, c.flinchDuration) = (true, 0.1f, 0.3f);
        (c.playAudio, c.hurtClip, c.dieClip) = (true, "ZombieHurt", "ZombieDie");
        // The clips are registered under the same names just given to hurtClip and dieClip.
        Clips(c.hurtClip, c.dieClip);
        return p;
    }

    // Active scene objects of that name; Sounds: the audio player's sources of a clip.
    public static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// Sounds counts objects named "Audio " plus the clip name. For example, "ZombieHurt" counts
    /// objects named "Audio ZombieHurt".
    /// </summary>
    public static int Sounds(string clip) => Count("Audio " + clip);
    /// <summary>
    /// Playing is true only if at least one such source is playing right now.
    /// </summary>
    public static bool Playing(string clip) => Object.FindObjectsOfType<AudioSource>().Any(s => s.name == "Audio " + clip && s.isPlaying);

    // Resources entries: a one-second AudioClip of each name.
    public static void Clips(params string[] names)
    {
        // Each clip gets the same name as its Resources key and lasts 1 s.
        foreach (var n in names) Resources.Add(n, new AudioClip(n, 1f));
    }

    // The prefabs carrying the factory and the audio player.
    public static (GameObject, GameObject) Services() => (Host.Prefab("Factory", typeof(GameObjectFactory)), Host.Prefab("AudioPlayer", typeof(AudioPlayer)));

    public static EnemyController Build()
    {
        Host.Reset();
        var (factory, audio) = Services();
        // Both models are registered before the controller is instantiated. The controller loads
        // Walker itself, and Runner is used later by Play's LoadModel call.
        Resources.Add("Zombies/Walker", MakeModelPrefab("Walker"));
        Resources.Add("Zombies/Runner", MakeModelPrefab("Runner"));
        // A copy of the controller prefab is instantiated, and its EnemyController is returned.
        return Object.Instantiate(MakeControllerPrefab(factory, audio, "Zombies/Walker")).GetComponent<EnemyController>();
    }

    public static void Say(string what) => System.Console.WriteLine($"{Time.time:F2}s {what}");

    /// <summary>
    /// The animator is looked up when Anim is called, not cached. Play calls it after the model
    /// swap, so it gets the animator present at that moment.
    /// </summary>
    public static Animator Anim(EnemyController c) => c.GetComponentInChildren<EnemyModel>().animator;

    /// <summary>
    /// Where keeps only the names whose bool is true, in this fixed order, and joins them with
    /// spaces.
    /// </summary>
    static string Bools(Animator a) => string.Join(" ", new[] { "IsIdle", "IsWalking", "IsRunning", "IsLedgeIdle", "IsAttacking" }.Where(a.GetBool));

    public static void Play()
    {
        var c = Build();
        var t = c.transform;
        // Pose is a local function, so every call reads the current state, position, yaw and
        // shadow.
        string Pose() => $"{Anim(c).currentState}, pos {t.position}, yaw {t.eulerAngles.y:F0}, shadow {(c.shadow.activeSelf ? "on" : "off")}";
        Host.Frame();
        // Children 0 and 1 are Shadow and HandPivot, created in that order in
        // MakeControllerPrefab, so index 2 is the loaded model.
        Say($"loaded {t.GetChild(2).name} under {t.name}: {Pose()}");
        // Interpolated parts are evaluated left to right. The Runner load therefore runs before
        // GetChild(2) and childCount are read, and the unregistered "Zombies/None" load runs last.
        Say($"LoadModel(\"Zombies/Runner\") {c.LoadModel("Zombies/Runner")}: {t.GetChild(2).name}, {t.childCount} children; LoadModel(\"Zombies/None\") {c.LoadModel("Zombies/None")}");
        var a = Anim(c);
        // Each action runs and Bools is read right after it, so the output lists the bools set by
        // Walk, Run, LedgeIdle and Idle in turn.
        Say("Walk, Run, LedgeIdle, Idle set " + string.Join(", ", new System.Action[] { c.Walk, c.Run, c.LedgeIdle, c.Idle }.Select(act => { act(); return Bools(a); })));
        c.SetAttackSpeed(1.5f);
        Say($"SetAttackSpeed(1.5): AttackSpeed {a.GetFloat("AttackSpeed"):F2}, AttackSpeedLedge {a.GetFloat("AttackSpeedLedge"):F2}; Attack");
        // The handler is subscribed before Attack, so a hit raised during the next 1.5 s is
        // printed.
        c.OnAttackAnimationHit += () => Say("  attack hit");
        c.Attack();
        // A run of 1.5 s is more than twice the 0.6666667 s length given to the Attack state.
        Host.Run(1.5f);
        Say("OnHurt (flinch after 0.1 s for 0.3 s)");
        // SendMessage calls OnHurt by name on the components of this GameObject.
        t.SendMessage("OnHurt");
        // Given the 0.1 s delay and 0.3 s duration, the flinch window is 0.1 to 0.4 s. The loop
        // samples at 0.15 s and at 0.45 s, so the first sample falls inside the window and the
        // second after it.
        Host.Run(0.15f);
        for (int i = 0; i < 2; i++, Host.Run(0.3f)) Say($"  flinching {c.IsFlinching}, {a.currentState}, bools {Bools(a)}, ZombieHurt sounds {Sounds("ZombieHurt")}");
        void Follow(string what, System.Action jump)
        {
            Say(what);
            jump();
            // The do-while prints at least once and steps six frames at a time while transform
            // control is still granted.
            do { Say("  " + Pose()); Host.Frames(6); } while (c.IsGrantedTransformControls);
            Say($"done: landed {c.IsLanded}, ledged {c.IsLedged}, {Pose()}, bools {Bools(a)}");
        }
        Follow("PlatformJump (LERP) to (0,0,4) turned 90, then walk", () => c.PlatformJumpGrantTransformControl(t, new Vector3(0, 0, 4), Quaternion.Euler(0, 90, 0), EnemyController.CORE_ANIMATION_BEHAVIOR.WALK));
        // SLERP is set only before the ledge jump. The platform jumps are labelled LERP.
        c.interpolationTypeLedgeJump = EnemyController.JUMP_INTERPOLATION_TYPE.SLERP;
        Follow("LedgeJump (SLERP) onto ledge (0,3,8) facing 0; hand pivot (0,2,0.5)", () => c.LedgeJumpGrantTransformControl(t, new Vector3(0, 3, 8), Quaternion.identity));
        // This jump starts from the ledge at (0,3,8) that the previous jump ended on.
        Follow("PlatformJump (LERP) from the ledge down to (0,0,4)", () => c.PlatformJumpGrantTransformControl(t, new Vector3(0, 0, 4), Quaternion.identity));
        c.Die();
        // Die is called twice in a row, and the printed ZombieDie count shows how many die sounds
        // came from it.
        c.Die();
        Host.Frame();
        Say($"Die twice: {a.currentState}, ZombieDie sounds {Sounds("ZombieDie")}");
    }
}
