/*
 * Drives a shooting character. It builds a hero model and a weapon model through a factory
 * component, then wires the weapon into the hero's gun mount, animator flags and aim IK. Each
 * Update runs one of three states (dead, flinching or normal). In the normal state, while
 * attacking, a shot fires whenever gunCooldown reaches zero: it spawns a bullet, plays a
 * weapon-specific sound and sends OnHurt to a Transform target. Awake has to run first, because it
 * resolves the factory and audio player and creates the target helper that SetupIK reads. The hero
 * has to load before the weapon, since the weapon mounts onto the hero's gunMount and its
 * animator.
 */
using UnityEngine;
using WellaVik;

public class HeroController : MonoBehaviour {
    [Header("References and Prefabs")]
    public GameObject factoryPrefab;
    public GameObject audioPlayerPrefab;
    public GameObject targetHelperPrefab;
    /// <summary>
    /// When false, a caller must load a hero and a weapon before the first frame, since Update and
    /// LateUpdate read animator and weaponModel directly.
    /// </summary>
    public bool loadAutomatically = false;
    public string heroModelResource;
    public string weaponModelResource;
    public string bulletModelResource;
    public string bloodFxResource;
    public Transform bloodSpawnPoint;
    public Material outlineMaterial;
    public BodyRotate bodyRotateScript;

    [Header("Properties and Behavior")]
    [Tooltip("Bullet display rate")]
    public float rateOfFire = 0.01f;
    [Tooltip("To highlight this model a not")]
    public bool useOutline = false;
    [Tooltip("blood effect at bullet destination")]
    public bool bloodyShots = true;
    [Tooltip("Flinch when hurt and stop attacking")]
    public bool flinchWhenHurt = false;
    [Tooltip("Delay before flinching for syncing animation")]
    public float flinchDelay;
    [Tooltip("How long does the flinching last, does not affect animation")]
    public float flinchDuration;
    [Tooltip("Use input perhaps for testing purposes, but will hamper director control")]
    public bool useInput = false;
    public bool findTargetAutomatically = false;
    /// <summary>
    /// Only applied in the normal state, not while dead or flinching.
    /// </summary>
    public bool lookAtTargetAutomatically;

    [Header("Audio")]
    public bool playAudio;
    public string hurtClip;
    public string defaultGunFiringClip;
    public string pistolFiringClip;
    /// <summary>
    /// Unlike the other firing clips, this one is kept as a handle in sndGatling and looped instead
    /// of played once per shot.
    /// </summary>
    public string miniGunFiringClip;
    public string rifleFiringClip;
    public string dieClip;

    private GameObject gun;
    [Header("Debug View")]
    [SerializeField]
    Animator animator;
    [SerializeField]
    GunMount gunMount;
    [SerializeField]
    private Transform targetTransform;
    [SerializeField]
    private Vector3 targetPosition;

    [SerializeField]
    private IAudioPlayer audioPlayer;
    [SerializeField]
    private GameObject bulletPrefab, bloodFxPrefab;
    /// <summary>
    /// Seconds until the next shot; zero or below means the next FireBulletIfNeeded fires. It only
    /// drains while attacking.
    /// </summary>
    private float gunCooldown;
    private Transform bulletSpawnPoint;
    private ParticleSystem muzzlePS;
    private float flinchTimer;
    private enum OUTLINE_STATE {
        OFF,
        ON
    }
    private enum TARGET_TYPE {
        TRANSFORM,
        VECTOR
    }

    private bool isFlinching_;
    private bool isDead_;
    private bool isAttacking_;
    /// <summary>
    /// Starts as TRANSFORM, the first enum member, and selects whether SpawnBullet and LookAtTarget
    /// read targetTransform or targetPosition.
    /// </summary>
    private TARGET_TYPE targetType;
    /// <summary>
    /// Tracks whether outlineMaterial has been appended, so UpdateOutlineIfNeeded changes the
    /// renderer only when useOutline flips.
    /// </summary>
    private OUTLINE_STATE outlineState;
    private IGameObjectFactory factory;
    public bool IsFlinching {
        get {
            return isFlinching_;
        }
    }
    public bool IsDead {
        get {
            return isDead_;
        }
    }
    public bool IsAttacking {
        get {
            return isAttacking_;
        }
    }
    public bool IsPointingGunAtTarget {
        get {
            return targetHelper.targetMover.IsPointingGunAtTarget();
        }
    }
    public HeroModel heroModel;
    public WeaponModel weaponModel;
    public TargetHelper targetHelper;

    public bool LoadBloodFx(string resourcePath = "") {
        // An empty argument falls back to the inspector field; a failed load keeps the earlier
        // prefab.
        resourcePath = resourcePath == string.Empty ? this.bloodFxResource : resourcePath;
        // Resources.Load gives null for a missing path, and the as cast gives null for an asset
        // that is not a GameObject.
        GameObject modelPrefab = Resources.Load(resourcePath) as GameObject;
        bool ret = Util.DebugNull(modelPrefab, resourcePath);
        if (ret) {
            this.bloodFxPrefab = modelPrefab;
        }
        return ret;
    }

    public void LoadBloodFx(GameObject prefab) {
        this.bloodFxPrefab = prefab;
    }

    /// <summary>
    /// Same fallback as LoadBloodFx: an empty path uses bulletModelResource and a failed load
    /// keeps the earlier prefab.
    /// </summary>
    public bool LoadBulletModel(string resourcePath = "") {
        resourcePath = resourcePath == string.Empty ? this.bulletModelResource : resourcePath;
        GameObject modelPrefab = Resources.Load(resourcePath) as GameObject;
        bool ret = Util.DebugNull(modelPrefab, resourcePath);
        if (ret) {
            this.bulletPrefab = modelPrefab;
        }
        return ret;
    }

    public void LoadBulletModel(GameObject prefab) {
        this.bulletPrefab = prefab;
    }

    bool LoadHeroModel(string resourcePath = "") {
        resourcePath = resourcePath == string.Empty ? this.heroModelResource : resourcePath;
        GameObject modelPrefab = Resources.Load(resourcePath) as GameObject;
        bool ret = Util.DebugNull(modelPrefab, resourcePath);
        if (ret) {
            LoadHeroModel(modelPrefab);
        }
        return ret;
    }

    private void LoadHeroModel(GameObject prefab) {
        // The new model is produced and parented before the old one is decommissioned. Zeroing the
        // local transform places it exactly at this controller's origin.
        GameObject model = this.factory.ProduceModel(prefab);
        model.transform.SetParent(this.transform);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
        if (this.heroModel != null) {
            this.factory.DecommissionModel(this.heroModel.gameObject);
        }
        this.heroModel = model.GetComponent<HeroModel>();
        // Caching these makes every later animator call, and the next weapon mount, act on the new
        // model.
        this.animator = this.heroModel.animator;
        this.gunMount = this.heroModel.gunMount;
        // Setting OFF makes the next UpdateOutlineIfNeeded append the outline to this model if
        // useOutline is set.
        this.outlineState = OUTLINE_STATE.OFF;
        // Needs targetHelper, so LoadTargetHelper must already have run; if no weapon is loaded
        // yet, only the IK target is set.
        SetupIK();
    }

    public bool LoadWeaponModel(string resourcePath = "") {
        resourcePath = resourcePath == string.Empty ? this.weaponModelResource : resourcePath;
        GameObject modelPrefab = Resources.Load(resourcePath) as GameObject;
        bool ret = Util.DebugNull(modelPrefab, resourcePath);
        if (ret) {
            LoadWeaponModel(modelPrefab);
        }
        return ret;
    }

    public void LoadWeaponModel(GameObject prefab) {
        // Needs a hero to be loaded, since the weapon is mounted on this.gunMount and SetupIK
        // writes to the hero's aim IK.
        GameObject gunObj = this.factory.ProduceModel(prefab);
        if (this.weaponModel != null) {
            this.factory.DecommissionModel(this.weaponModel.gameObject);
        }
        this.weaponModel = gunObj.GetComponent<WeaponModel>();
        this.gunMount.Mount(this.weaponModel, prefab.name);
        this.bulletSpawnPoint = this.weaponModel.bulletSpawnPoint;
        this.muzzlePS = this.weaponModel.muzzleFlash;
        SetupIK();
        // After a swap the first shot waits a full rateOfFire, unless Attack begins a new attack,
        // which zeroes the cooldown.
        this.gunCooldown = this.rateOfFire;
        // Switches the animator's weapon flags to the new weapon's type.
        ChangeGunAnimation();
        // Stops a looping minigun clip left over from the previous weapon.
        if (this.sndGatling != null) {
            this.sndGatling.StopPlaying();
        }
    }

    public bool LoadHeroModelAndWeapon(string heroModelResourcePath = "", string weaponModelResourcePath = "") {
        // Both loads always run, so a failed hero load still attempts the weapon, which then
        // mounts onto whatever hero is already loaded.
        bool heroLoaded = LoadHeroModel(heroModelResourcePath);
        bool weaponLoaded = LoadWeaponModel(weaponModelResourcePath);

        return heroLoaded && weaponLoaded;
    }

    public void LoadHeroModelAndWeapon(GameObject heroModelPrefab = null, GameObject weaponModelPrefab = null) {
        // A null prefab falls back to the inspector resource path for that model.
        if (heroModelPrefab == null) {
            LoadHeroModel();
        } else {
            LoadHeroModel(heroModelPrefab);
        }

        if (weaponModelPrefab == null) {
            LoadWeaponModel();
        } else {
            LoadWeaponModel(weaponModelPrefab);
        }
    }

    void LoadTargetHelper() {
        this.targetHelper = this.factory.ProduceModel(targetHelperPrefab).GetComponent<TargetHelper>();
        this.targetHelper.ResetTransform(this.transform);
    }

    /// <summary>
    /// OnEnable runs after Awake; Reset needs heroModel and animator, so it is skipped until a
    /// model is loaded.
    /// </summary>
    void OnEnable() {
        if (this.heroModel != null) {
            Reset();
        }
    }

    private void SetupIK() {
        // Aim IK points at the helper's target. Using the weapon's aimTransform as the solver
        // transform makes the gun aim, and both loaders call this so whichever loads second
        // completes the wiring.
        this.heroModel.aimIK.solver.target = this.targetHelper.target;
        if (this.weaponModel) {
            this.heroModel.aimIK.solver.transform = this.weaponModel.aimTransform;
        }
    }

    private void Awake() {
        // Both components are taken from the referenced objects as they are, without instantiating
        // them.
        factory = this.factoryPrefab.GetComponent<IGameObjectFactory>();
        this.audioPlayer = this.audioPlayerPrefab.GetComponent<IAudioPlayer>();
        // Created before any model load because SetupIK reads targetHelper.target.
        LoadTargetHelper();
        if (this.loadAutomatically) {
            LoadHeroModel(heroModelResource);
            LoadWeaponModel(weaponModelResource);
            LoadBulletModel(bulletModelResource);
            LoadBloodFx(bloodFxResource);
        }
    }

    public void AimAt(Vector3 position) {
        // Steers only the aim point that the IK and bullet orientation follow; SetTarget
        // separately decides where bullets land and where the body faces.
        this.targetHelper.targetMover.newTarget = position;
    }

    void Start() {
    }

    public void Reset() {
        // Returns the hero to an alive, idle state. Rebind resets the animator, so
        // ChangeGunAnimation reapplies the weapon flags, and the IK and body rotation that Die
        // disabled are switched back on.
        StopAttack();
        isFlinching_ = false;
        isDead_ = false;
        this.heroModel.transform.localPosition = Vector3.zero;
        this.animator.Rebind();
        ChangeGunAnimation();
        this.transform.localRotation = Quaternion.identity;
        this.targetHelper.ResetTransform(this.transform);

        this.heroModel.aimIK.enabled = true;
        this.bodyRotateScript.enabled = true;

    }

    public void SetTarget(Vector3 pos) {
        this.targetType = TARGET_TYPE.VECTOR;
        this.targetPosition = pos;
    }

    public void SetTarget(Transform transform) {
        this.targetType = TARGET_TYPE.TRANSFORM;
        this.targetTransform = transform;
    }

    public void LookAtTarget() {
        switch (targetType) {
            case TARGET_TYPE.VECTOR:
                Vector3 p = targetPosition;
                // Flattening the target's height turns the model only around the vertical axis.
                // For example, a target at (5, 3, 0) with the model at y 0 makes it look at (5, 0,
                // 0).
                p.y = this.heroModel.transform.position.y;
                this.heroModel.transform.LookAt(p);
                break;
            case TARGET_TYPE.TRANSFORM:
                // A destroyed or unset target transform leaves the facing unchanged.
                if (targetTransform == null) {
                    return;
                }
                p = targetTransform.position;
                p.y = this.heroModel.transform.position.y;
                this.heroModel.transform.LookAt(p);
                break;
        }
    }

    public void CooldownImmediately() {
        this.gunCooldown = 0f;
    }

    public void Attack() {
        // Zeroing only when an attack starts makes the first shot fire on the next Update.
        // Repeated calls during an attack, such as input every frame, leave the cooldown alone.
        if (!this.isAttacking_) {
            this.CooldownImmediately();
        }
        this.isAttacking_ = true;
    }

    public void StopAttack() {
        if (this.animator.isInitialized) {
            this.animator.SetBool("ShootLoop", false);
        }
        // Ends the looping minigun clip, which would otherwise keep playing after firing stops.
        if (this.sndGatling != null && this.sndGatling.IsPlaying()) {
            this.sndGatling.StopPlaying();
        }
        this.isAttacking_ = false;

    }

    public void Hurt() {
        // Flinching is optional, but blood and the hurt sound play on every hit.
        if (flinchWhenHurt) {
            if (this.animator.isInitialized) {
                this.animator.SetTrigger("IsHurt");
            }
            this.isFlinching_ = true;
            this.flinchTimer = flinchDuration;
        }
        SpawnBlood();
        PlaySound(hurtClip);
    }

    public void Die() {
        // Only the first call plays the death sound and disables aiming; later calls just keep the
        // flag and the animator bool set.
        if (!this.isDead_) {
            PlaySound(dieClip);
            this.heroModel.aimIK.enabled = false;
            this.bodyRotateScript.enabled = false;
        }
        this.isDead_ = true;

        if (this.animator.isInitialized) {
            this.animator.SetBool("IsDead", true);
        }
    }

    void PlaySound(string clipname) {
        if (playAudio && audioPlayer != null) {
            this.audioPlayer.PlaySoundAndForget(clipname);
        }
    }

    /// <summary>
    /// Handle to the looping minigun clip, kept so StopAttack and weapon swaps can stop it. It is
    /// null when audio is off.
    /// </summary>
    IAudioData sndGatling;

    void PlaySound(string clipname, out IAudioData audioData) {
        if (playAudio && audioPlayer != null) {
            audioData = this.audioPlayer.PlaySound(clipname);
        } else {
            audioData = null;
        }

    }

    void PlayGunSound() {
        switch (this.weaponModel.weaponType) {
            case WeaponModel.WEAPON_TYPE.MINIGUN:
                // A new clip starts only when none is playing, so sustained fire keeps a single
                // looping sound rather than one per shot.
                if (this.sndGatling == null || !this.sndGatling.IsPlaying()) {
                    PlaySound(miniGunFiringClip, out this.sndGatling);
                }
                if (this.sndGatling != null) {
                    this.sndGatling.SetLoop(true);
                }
                break;
            case WeaponModel.WEAPON_TYPE.PISTOL:
                PlaySound(this.pistolFiringClip);
                break;
            case WeaponModel.WEAPON_TYPE.RIFLE:
                PlaySound(this.rifleFiringClip);
                break;
            default:
                PlaySound(this.defaultGunFiringClip);
                break;
        }
    }

    void SpawnBlood() {
        GameObject blood = factory.ProduceModel(this.bloodFxPrefab);
        // The effect spawns at bloodSpawnPoint, so bloodFxPrefab must be loaded before the first
        // Hurt.
        blood.transform.position = this.bloodSpawnPoint.position;
        blood.transform.rotation = this.bloodSpawnPoint.rotation;
    }

    void SpawnBullet() {
        Vector3 targetPos = Vector3.zero;
        switch (targetType) {
            case TARGET_TYPE.VECTOR:
                targetPos = targetPosition;
                break;
            case TARGET_TYPE.TRANSFORM:
                // With a Transform target that is gone, no bullet spawns at all.
                if (targetTransform == null) {
                    return;
                }
                targetPos = targetTransform.position;
                break;
        }
        GameObject bulletObj = factory.ProduceModel(bulletPrefab);
        bulletObj.transform.position = this.bulletSpawnPoint.position;
        bulletObj.transform.rotation = this.bulletSpawnPoint.rotation;
        BulletMeta bullet = bulletObj.GetComponent<BulletMeta>();
        // The bullet faces the helper's aim point while its targetBoard sits at the actual target,
        // so its heading and its destination can differ.
        bulletObj.transform.LookAt(this.targetHelper.targetMover.transform.position);
        bullet.targetBoard.position = targetPos;
        // The impact effect shows only when bloodyShots is set.
        bullet.collisionFx.SetActive(bloodyShots);



    }
    void TellEnemyTheyAreHurt() {
        if (targetType == TARGET_TYPE.TRANSFORM && this.targetTransform != null) {
            // Goes through SendMessage, so the target only needs some component with an OnHurt
            // method, like the one on this class.
            this.targetTransform.SendMessage("OnHurt");
        }
    }

    void FireBulletIfNeeded() {
        if (!IsAttacking) {
            return;
        }
        if (this.gunCooldown <= 0f) {
            // A shot spawns the bullet, plays the sound and notifies the target together, then
            // restarts the cooldown.
            SpawnBullet();
            PlayGunSound();
            TellEnemyTheyAreHurt();
            this.gunCooldown = this.rateOfFire;
        }
    }

    void UpdateFlinch() {
        // Body rotation is held off on every flinch frame. The timer is checked before it is
        // decremented, so the flinch ends on the frame after it reaches zero, and that frame
        // restores body rotation and IK.
        this.bodyRotateScript.enabled = false;
        if (this.flinchTimer <= 0f) {
            isFlinching_ = false;
            this.bodyRotateScript.enabled = true;
            this.heroModel.aimIK.enabled = true;

        } else {
            this.heroModel.aimIK.enabled = false;
        }
        this.flinchTimer -= Time.deltaTime;
    }

    void UpdateFiringVisual() {
        if (IsAttacking) {
            if (this.animator.isInitialized) {
                this.animator.SetBool("IsShoot", true);
            }
        } else {
            if (this.animator.isInitialized) {
                this.animator.SetBool("IsShoot", false);
            }
            // Moving parts stop when firing stops; PlayGunAnimation switches them back on.
            if (this.weaponModel.movingParts != null && this.weaponModel.movingParts.enabled) {
                this.weaponModel.movingParts.enabled = false;
            }
        }

        if (IsAttacking && !IsFlinching) {

            // Types not listed keep the default false, so they get a continuous flash like the
            // rifle and minigun.
            bool flashPerShot = false;

            switch (weaponModel.weaponType) {
                case WeaponModel.WEAPON_TYPE.PISTOL:
                    flashPerShot = true;
                    break;
                case WeaponModel.WEAPON_TYPE.RIFLE:
                case WeaponModel.WEAPON_TYPE.MINIGUN:
                    flashPerShot = false;
                    break;
            }

            if (flashPerShot) {
                // Update runs this before FireBulletIfNeeded, so this check sees the same cooldown
                // as the shot check: the pistol flashes on exactly the frames that fire.
                if (this.gunCooldown <= 0) {
                    PlayGunAnimation();
                    this.muzzlePS.Play();
                } else {
                    this.muzzlePS.Stop();
                }
            } else {
                PlayGunAnimation();
                if (!this.muzzlePS.isPlaying) {
                    this.muzzlePS.Play();
                }

            }

        } else {
            this.muzzlePS.Stop();
        }

    }

    void ChangeGunAnimation() {
        if (!this.animator.isInitialized) {
            return;
        }
        // All weapon flags are cleared first so that only the current weapon's flag ends up true;
        // an unlisted type leaves them all false.
        this.animator.ResetTrigger("Shoot");
        this.animator.SetBool("UsePistol", false);
        this.animator.SetBool("UseRifle", false);
        this.animator.SetBool("UseMinigun", false);
        this.animator.SetBool("ShootLoop", false);
        switch (weaponModel.weaponType) {
            case WeaponModel.WEAPON_TYPE.PISTOL:
                this.animator.SetBool("UsePistol", true);
                break;
            case WeaponModel.WEAPON_TYPE.RIFLE:
                this.animator.SetBool("UseRifle", true);
                break;
            case WeaponModel.WEAPON_TYPE.MINIGUN:
                this.animator.SetBool("UseMinigun", true);
                break;
        }
    }

    void PlayGunAnimation() {
        // The pistol triggers one Shoot per call, while the rifle and minigun hold ShootLoop and
        // spin their moving parts.
        switch (weaponModel.weaponType) {
            case WeaponModel.WEAPON_TYPE.PISTOL:

                if (this.animator.isInitialized) {
                    this.animator.SetTrigger("Shoot");
                }
                break;
            case WeaponModel.WEAPON_TYPE.RIFLE:
            case WeaponModel.WEAPON_TYPE.MINIGUN:
                if (this.animator.isInitialized) {
                    this.animator.SetBool("ShootLoop", true);
                }
                if (this.weaponModel.movingParts != null && !this.weaponModel.movingParts.enabled) {
                    this.weaponModel.movingParts.enabled = true;
                }
                break;
        }
    }

    void CooldownGunIfNeeded() {
        // When an attack stops, the cooldown freezes at its current value, and Attack zeroes it on
        // the next start.
        if (!isAttacking_) {
            return;
        }
        this.gunCooldown -= Time.deltaTime;
    }

    void UpdateInputIfNeeded() {
        if (!useInput) {
            return;
        }
        // While useInput is on, releasing LeftControl calls StopAttack every frame, which
        // overrides Attack calls from elsewhere.
        if (Input.GetKey(KeyCode.LeftControl)) {
            Attack();
        } else {
            StopAttack();
        }
        if (Input.GetKeyDown(KeyCode.Space)) {
            // Space spawns a bullet directly, with no cooldown, sound or OnHurt message.
            SpawnBullet();
        }
        if (Input.GetKeyDown(KeyCode.H)) {
            Hurt();
        }
        if (Input.GetKeyDown(KeyCode.D)) {
            Die();
        }

    }

    void UpdateOutlineIfNeeded() {
        switch (outlineState) {
            case OUTLINE_STATE.OFF:
                if (useOutline) {
                    // sharedMaterials has to be copied, edited and reassigned as a whole array.
                    // Remove takes out only the first matching entry.
                    var tmpMaterials = new System.Collections.Generic.List<Material>(this.heroModel.skinnedMeshRenderer.sharedMaterials);
                    tmpMaterials.Add(this.outlineMaterial);
                    this.heroModel.skinnedMeshRenderer.sharedMaterials = tmpMaterials.ToArray();
                    outlineState = OUTLINE_STATE.ON;
                }
                break;
            case OUTLINE_STATE.ON:
                if (!useOutline) {
                    var tmpMaterials = new System.Collections.Generic.List<Material>(this.heroModel.skinnedMeshRenderer.sharedMaterials);
                    tmpMaterials.Remove(this.outlineMaterial);
                    this.heroModel.skinnedMeshRenderer.sharedMaterials = tmpMaterials.ToArray();
                    outlineState = OUTLINE_STATE.OFF;
                }
                break;
        }

    }

    void UpdateTargetHelper() {
        if (this.targetHelper == null) {
            return;
        }
        // Only the position follows the controller; the helper's rotation is left alone.
        this.targetHelper.transform.position = this.transform.position;

    }

    void LateUpdate() {
        // Runs after animation each frame to set the aim IK axis for the current weapon.
        if (this.weaponModel.fixRecoil) {
            FixAimIKRecoil();
        } else {
            UseDefaultAimAxis();
        }
    }

	void Update () {

		// Picks a random object tagged Enemy only while targeting by Transform with no target, for
		// example after the previous one was destroyed.
		if (findTargetAutomatically && targetType == TARGET_TYPE.TRANSFORM && targetTransform == null) {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            if (enemies.Length>0) {
                SetTarget(enemies[Random.Range(0, enemies.Length)].transform);
            }
        }

        if (IsDead) {
            // A dead hero is forced out of attacking every frame, and it neither turns nor fires.
            StopAttack();
            UpdateFiringVisual();
        } else if (IsFlinching) {
            // While flinching, the firing visuals still update, but no shots fire and the cooldown
            // does not drain.
            UpdateFiringVisual();
            UpdateFlinch();
        } else {
            UpdateFiringVisual();
            if (lookAtTargetAutomatically) {
                LookAtTarget();
            }
            FireBulletIfNeeded();
            CooldownGunIfNeeded();
        }

        // Input, outline and helper position update in every state, including death.
        UpdateInputIfNeeded();
        UpdateOutlineIfNeeded();
        UpdateTargetHelper();
    }

    /// <summary>
    /// Receives the SendMessage that TellEnemyTheyAreHurt sends to its target.
    /// </summary>
    public void OnHurt() {
        Hurt();
    }

    private void FixAimIKRecoil() {
        if (!this.heroModel) {
            return;
        }
        var aik = this.heroModel.aimIK;
        // Expresses the hero's forward direction in the aim transform's local space, so the IK
        // aims the gun along the body's facing rather than a fixed axis of the gun.
        aik.solver.axis = aik.solver.transform.InverseTransformDirection(this.heroModel.transform.forward);
    }


    private void UseDefaultAimAxis() {
        if (!this.heroModel) {
            return;
        }
        var aik = this.heroModel.aimIK;
        // Restores the fixed axis configured on the hero model.
        aik.solver.axis = this.heroModel.defaultAimIkAxis;
    }

}
