/*
 * Drops the mech from a height, lands it on a set point, then fires volleys from its two arms
 * toward separate targets. Awake resolves the factory and audio player, which every spawn and
 * sound call needs. PrepareDrop (or PrepareAndDrop) places and freezes the mech and Drop turns on
 * gravity. CatchLandingPt then snaps the mech to the ground, shows its shadow, plays the landing
 * sound and spawns the ground effect. Attack and StopAttack switch a per-frame firing loop that
 * spawns one bullet per spawn point every rateOfFire seconds, while both arms ease toward the
 * positions set by WeaponLookAt.
 */
using UnityEngine;
using WellaVik;

public class MechController : MonoBehaviour {
    [Header("Properties and Behaviors")]
    public bool bloodyShotsLeftArm = false;
    public bool bloodyShotsRightArm = false;
    [Tooltip("How much bullet to spawn every so interval")]
    public float rateOfFire;

    [Header("References and Prefabs")]
    public GameObject factoryPrefab;
    public GameObject audioPlayerPrefab;
    public GameObject bulletPrefab;
    public GameObject landingFxPrefab;
    public Animator[] gunAnimators;
    public Transform[] bulletSpawnPoints;
    public ParticleSystem[] muzzleFlashes;
    public ParticleSystem[] bulletShells;
    /// <summary>
    /// The shadow is hidden by PrepareDrop and shown again only on landing.
    /// </summary>
    public Transform leftArm, rightArm, shadow;

    [Header("Audio")]
    public bool playAudio;
    public string landingSoundName;
    public string gunFireSoundName;
    public string engineSoundName;
    public string bulletShellDropSoundName;


    [Header("Private reference")]
    [SerializeField]
    Rigidbody rigidBody;
    [SerializeField]
    ConstantForce constantForceGravity;

    [Header("Debug View")]
    [SerializeField]
    private Vector3 landingPos, droppingPos;
    private float currentSpinSpeed;

    public enum ArmType {
        LEFT, RIGHT, BOTH
    }

    private bool isAttacking_;
    private bool isDropping_;
    private float fireTimer;
    /// <summary>
    /// Starts landed so a mech placed in the scene is treated as standing until PrepareDrop.
    /// </summary>
    private bool isLanded_ = true;
    /// <summary>
    /// Both are Vector3.zero until WeaponLookAt sets them, and the arms turn toward that point
    /// until then.
    /// </summary>
    private Vector3 targetLeft, targetRight;
    private IGameObjectFactory factory;
    private IAudioPlayer audioPlayer;

    public bool IsAttacking {
        get {
            return isAttacking_;
        }
    }
    public bool IsDropping {
        get {
            return isDropping_;
        }
    }

    public bool IsLanded {
        get {
            return isLanded_;
        }
    }

    /// <summary>
    /// Re-enabling the mech clears any attack left over from before, including animator flags,
    /// timer, particles and the gun loop.
    /// </summary>
    void OnEnable() {
        StopAttack();
    }

    private void Awake() {
        factory = this.factoryPrefab.GetComponent<IGameObjectFactory>();
        this.audioPlayer = this.audioPlayerPrefab.GetComponent<IAudioPlayer>();
    }

    void Start() {
    }

    void PlaySound(string soundName) {
        // Unlike the hero, there is no null check on the audio player, so playAudio needs a valid
        // player.
        if (!playAudio) return;
        this.audioPlayer.PlaySoundAndForget(soundName);
    }

    /// <summary>
    /// These handles are kept so the looping sounds can be stopped later; each is null until its
    /// first play.
    /// </summary>
    IAudioData sndGunFire, sndEngineSound;
    void PlayGunFireSoundLoop() {
        if (!playAudio) return;
        if (this.sndGunFire == null || !this.sndGunFire.IsPlaying()) {
            this.sndGunFire = this.audioPlayer.PlaySound(gunFireSoundName);
            this.sndGunFire.SetLoop(true);
        }
    }
    void StopGunFireSoundLoop() {
        if (!playAudio) return;
        if (this.sndGunFire != null) {
            this.sndGunFire.StopPlaying();
        }
    }

    void PlayEngineSoundLoop() {
        if (!playAudio) return;
        if (this.sndEngineSound == null || !this.sndEngineSound.IsPlaying()) {
            this.sndEngineSound = this.audioPlayer.PlaySound(engineSoundName);
            this.sndEngineSound.SetLoop(true);
        }
    }
    void StopEngineSoundLoop() {
        if (!playAudio) return;
        if (this.sndEngineSound != null) {
            this.sndEngineSound.StopPlaying();
        }
    }
    void StopAllSounds() {
        StopEngineSoundLoop();
        StopGunFireSoundLoop();
    }
    void OnDisable() {
        StopAllSounds();
    }

    void SpawnGroundEffect() {
        GameObject effect = factory.ProduceModel(this.landingFxPrefab);
        effect.transform.position = landingPos;
        effect.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Snaps onto landingPos, since a frame's fall can go past it.
    /// </summary>
    void StopFallClampGround() {
        // StopFall makes the body kinematic before the position is set, so physics does not move
        // the snapped mech again.
        StopFall();
        this.transform.position = landingPos;
        isLanded_ = true;
    }

    /// <summary>
    /// This does not touch isLanded_; each caller sets it as needed.
    /// </summary>
    void StopFall() {
        this.rigidBody.isKinematic = true;
        this.constantForceGravity.enabled = false;
        this.isDropping_ = false;
    }

    /// <summary>
    /// The engine loop started here keeps playing after landing, since only OnDisable stops it.
    /// </summary>
    public void Drop() {
        this.rigidBody.isKinematic = false;
        this.constantForceGravity.enabled = true;
        this.isDropping_ = true;
        this.isLanded_ = false;
        PlayEngineSoundLoop();
    }

    /// <summary>
    /// The drop starts straight above the landing point: only the height of droppingPos is used,
    /// e.g. drop (5,40,9) and land (2,0,3) start at (2,40,3).
    /// </summary>
    public void PrepareDrop(Vector3 droppingPos, Vector3 landingPos) {
        this.droppingPos = droppingPos;
        this.landingPos = landingPos;
        // Any earlier fall is frozen, so the mech hangs at the drop height until Drop is called.
        StopFall();
        this.transform.position = new Vector3(landingPos.x, droppingPos.y, landingPos.z);
        this.isLanded_ = false;
        this.shadow.gameObject.SetActive(false);
    }

    public void PrepareAndDrop(Vector3 droppingPos, Vector3 landingPos) {
        PrepareDrop(droppingPos, landingPos);
        Drop();
    }

    /// <summary>
    /// fireTimer was zeroed by StopAttack, so the first Update after Attack fires at once; repeated
    /// calls do not stack the gun sound because the loop is restarted only when it is not playing.
    /// </summary>
    public void Attack() {
        this.isAttacking_ = true;
        foreach (var anim in gunAnimators) {
            anim.SetBool("IsAttacking", true);
        }
        PlayGunFireSoundLoop();
    }

    public void StopAttack() {
        this.isAttacking_ = false;
        foreach (var anim in gunAnimators) {
            anim.SetBool("IsAttacking", false);
        }
        currentSpinSpeed = 0f;
        fireTimer = 0f;
        foreach (var pps in muzzleFlashes) {
            pps.Stop();
        }
        // Disabling emission stops new shells while letting ones already emitted finish.
        foreach (var pps in bulletShells) {
            var em = pps.emission;
            em.enabled = false;
        }
        StopGunFireSoundLoop();
    }

    /// <summary>
    /// This only stores the target; TurnTowardsTarget turns the arms over later frames, and
    /// SpawnBullets sends bullets to these points.
    /// </summary>
    public void WeaponLookAt(Vector3 pos, ArmType arm) {
        switch (arm) {
            case ArmType.LEFT:
                targetLeft = pos;
                break;
            case ArmType.RIGHT:
                targetRight = pos;
                break;
            case ArmType.BOTH:
                targetLeft = targetRight = pos;
                break;
        }
    }

    void Update() {
        FireGunIfNeeded();
        TurnTowardsTarget();
        CatchLandingPt();
    }

    void CatchLandingPt() {
        // Fires once per drop: StopFallClampGround sets isLanded_, ending later checks.
        if (this.isDropping_ && !this.isLanded_) {
            // For example, with landing y 0, a mech at 0.3 then -0.2 on the next frame triggers on
            // the second frame and is snapped back to 0.
            if (this.transform.position.y <= landingPos.y) {
                StopFallClampGround();
                this.shadow.gameObject.SetActive(true);
                PlaySound(landingSoundName);
                SpawnGroundEffect();
            }
        }
    }

    /// <summary>
    /// Both arms ease toward their targets at 5 per second; a target equal to the arm position
    /// gives a zero direction to LookRotation.
    /// </summary>
    void TurnTowardsTarget() {
        Vector3 dir = targetLeft - leftArm.position;
        Quaternion rot = Quaternion.LookRotation(dir);
        // At 60 fps the factor is about 0.083, so each frame closes about that fraction of the
        // remaining angle; the easing depends on frame rate.
        this.leftArm.rotation = Quaternion.Slerp(this.leftArm.rotation, rot, 5f*Time.deltaTime);

        dir = targetRight - rightArm.position;
        rot = Quaternion.LookRotation(dir);
        this.rightArm.rotation = Quaternion.Slerp(this.rightArm.rotation, rot, 5f*Time.deltaTime);

    }

    void FireGunIfNeeded() {
        if (IsAttacking) {
            // For example, with rateOfFire 0.2 and frames of 0.05 s, the timer goes 0.2 to 0.15 on
            // the firing frame, then to 0.1, 0.05 and 0. The fifth frame fires, one volley every
            // 0.2 s.
            if (fireTimer <= 0) {
                fireTimer = this.rateOfFire;
                SpawnBullets();
                foreach (var pps in muzzleFlashes) {
                    var em = pps.emission;
                    // Emission is turned back on because StopAttack disabled it on both the
                    // flashes and the shells.
                    em.enabled = true;
                    pps.Play();
                }

                foreach (var pps in bulletShells) {
                    var em = pps.emission;
                    em.enabled = true;
                }

                // This is a one-shot sound played once per volley, separate from the looping fire
                // sound.
                PlaySound(bulletShellDropSoundName);
            }

            // The timer counts down on the firing frame too, so the next volley comes rateOfFire
            // after this one.
            fireTimer -= Time.deltaTime;
        }
    }

    void SpawnBullets() {
        for (int i = 0; i < bulletSpawnPoints.Length; i++) {
            Transform bulletSpawnPoint = bulletSpawnPoints[i];
            // Each spawn point gets its own bullet, so a volley holds as many bullets as there are
            // spawn points.
            GameObject bulletObj = factory.ProduceModel(bulletPrefab);
            bulletObj.transform.position = bulletSpawnPoint.position;
            bulletObj.transform.rotation = bulletSpawnPoint.rotation;
            BulletMeta bullet = bulletObj.GetComponent<BulletMeta>();

            // Spawn point 0 uses the left target and blood setting; every other index uses the
            // right.
            if (i == 0) {
                bullet.targetBoard.position = targetLeft;
                bullet.collisionFx.SetActive(bloodyShotsLeftArm);
            } else {
                bullet.targetBoard.position = targetRight;
                bullet.collisionFx.SetActive(bloodyShotsRightArm);
            }
        }
    }
}
