/*
 * Drives an enemy's visible model: it loads a model prefab through a factory as a child, mirrors
 * animation state in boolean flags while setting matching Animator parameters, and moves a granted
 * transform along an arced path onto a ledge or platform. The jump methods only store start and
 * end poses and raise a flag. Update then advances the flinch timer, the ledge jump, the platform
 * jump and shadow visibility each frame, in that order. Most methods use the cached animator, so a
 * model must be loaded before they are called. Both jumps share targetToControl, and starting
 * either one cancels the other.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    [HeaderAttribute("References and Prefabs")]
    public GameObject factoryPrefab;
    public GameObject audioPlayerPrefab;
    /// <summary>
    /// When set, Awake loads enemyModelResource; LoadModel(string) also falls back to
    /// enemyModelResource when given an empty path.
    /// </summary>
    public bool loadAutomatically = false;
    public string enemyModelResource;
    public GameObject shadow;

    [HeaderAttribute("Properties and Behavior")]
    public CORE_ANIMATION_BEHAVIOR defaultCoreAnimation = CORE_ANIMATION_BEHAVIOR.IDLE;
    [Tooltip("Flinch when hurt and stop attacking")]
    public bool flinchWhenHurt = false;
    [Tooltip("How long to delay before showing flinching for realistic bullet time")]
    public float flinchDelay;
    [Tooltip("How long does the flinching last, does not affect animation")]
    public float flinchDuration;

    [HeaderAttribute("Ledge Jumping")]
    public float journeyTimeLedgeJump = 0.6f;
    /// <summary>
    /// Peak height of the sine arc added along the controlled transform's up axis, reached halfway
    /// through the journey.
    /// </summary>
    public float trajectoryHeightLedgeJump = 3f;
    public JUMP_INTERPOLATION_TYPE interpolationTypeLedgeJump;
    /// <summary>
    /// Its local position, negated and rotated by the ledge rotation, offsets the ledge point to
    /// give the landing position.
    /// </summary>
    public Transform handLedgePivot;

    [HeaderAttribute("Platform Jumping")]
    public float journeyTimeJump = 0.6f;
    public float trajectoryHeightJump = 3f;
    public JUMP_INTERPOLATION_TYPE interpolationTypeJump;

    [HeaderAttribute("Audio")]
    public bool playAudio = false;
    public string hurtClip;
    public string dieClip;

    // Unity-Structs
    //@formatter:off
    private const float ANIM_ATTACK_TIME = 0.6666667f;
    /// <summary>
    /// Equals 1 / ANIM_ATTACK_TIME, so dividing attacks per second by it is the same as multiplying
    /// by the attack clip time.
    /// </summary>
    private const float ANIM_ATTACK_TIME_TO_SPEED_MULTIPLIER = 1.5f;
    private const float LEDGE_ANIM_ATTACK_TIME = 1.133333f;
    /// <summary>
    /// Equals 1 / LEDGE_ANIM_ATTACK_TIME, used the same way for the ledge attack speed.
    /// </summary>
    private const float LEDGE_ANIM_ATTACK_TIME_TO_SPEED_MULTIPLIER = 0.88235325f;
    //@formatter:on

    // Enum
    [System.Serializable]
    public enum CORE_ANIMATION_BEHAVIOR
    {
        /// <summary>
        /// Each value maps to one Animator bool in SetCoreAnimation: IsIdle, IsWalking, IsRunning
        /// or IsLedgeIdle.
        /// </summary>
        IDLE,
        WALK,
        RUN,
        LEDGE_IDLE,
    }

    [System.Serializable]
    public enum JUMP_INTERPOLATION_TYPE
    {
        /// <summary>
        /// Vector3.Slerp treats both positions as vectors from the world origin, so a SLERP jump
        /// path bends around the origin instead of running along the straight line that LERP gives.
        /// </summary>
        LERP,
        SLERP,
    }

    // Delegates
    public delegate void OnAttackAnimationHitHandler();
    /// <summary>
    /// Raised by RaiseEventOnAttackAnimationHit; handlers take no arguments.
    /// </summary>
    public event OnAttackAnimationHitHandler OnAttackAnimationHit;

    // Member fields -- Debug
    [SerializeField][HeaderAttribute("Debug View")]
    private Animator animator;

    // Member fields
    private float flinchTimer = 0f;
    /// <summary>
    /// flinchTimer keeps counting down every frame, even when no flinch is active, so it goes
    /// negative; only isFlinching_ decides when a flinch ends.
    /// </summary>
    private bool isFlinching_ = false;
    /// <summary>
    /// isAttacking_ records that the enemy should attack and survives jumps and flinches, which set
    /// the Animator's IsAttacking to false. The Animator bool is restored from this flag when they
    /// end.
    /// </summary>
    private bool isAttacking_ = false;
    private bool isDead_ = false;
    /// <summary>
    /// After SetCoreAnimation, exactly one of the walking, idling, ledge-idling and running flags
    /// is true.
    /// </summary>
    private bool isWalking_ = false;
    private bool isIdling_ = false;
    private bool isLedgeIdling_ = false;
    private bool isRunning_ = false;
    private bool isGrantedTransformControls_ = false;
    /// <summary>
    /// isLedged_ and isLanded_ are set when a jump finishes and are cleared by StopOtherActions or
    /// Reset.
    /// </summary>
    private bool isLedged_ = false;
    private bool isLedgeJumping_ = false;
    private bool isLanded_ = false;
    private bool isJumping_ = false;
    private CORE_ANIMATION_BEHAVIOR coreBehavior_ = CORE_ANIMATION_BEHAVIOR.IDLE;


    // Member-Field Getters
    public bool IsFlinching { get { return this.isFlinching_; } }
    public bool IsAttacking { get { return this.isAttacking_; } }
    public bool IsDead { get { return this.isDead_; } }
    public bool IsWalking { get { return this.isWalking_; } }
    public bool IsIdling { get { return this.isIdling_; } }
    public bool IsLedgeIdling { get { return this.isLedgeIdling_; } }
    public bool IsRunning { get { return this.isRunning_; } }
    public bool IsGrantedTransformControls { get { return this.isGrantedTransformControls_; } }
    public bool IsLedged { get { return this.isLedged_; } }
    public bool IsLedgeJumping { get { return this.isLedgeJumping_; } }
    public bool IsLanded { get { return this.isLanded_; } }
    public bool IsJumping { get { return this.isJumping_; } }
    public CORE_ANIMATION_BEHAVIOR CoreBehavior { get { return this.coreBehavior_; } }

    // Debug
    [SerializeField][HeaderAttribute("Debug View")]
    private IAudioPlayer audioPlayer;
    /// <summary>
    /// Transform moved by the jump updates. It is null while no control is granted, and a null
    /// value makes either jump update stop.
    /// </summary>
    [SerializeField]
    private Transform targetToControl;

    // Component and Cache
    private IGameObjectFactory factory;
    /// <summary>
    /// Replaced on each LoadModel; the previous instance is handed back to the factory.
    /// </summary>
    private EnemyModel enemyModel;

    // Member field -- ledge jump
    private bool revokeTransformControlWhenLedgeJumpComplete;
    /// <summary>
    /// Ledge-jump journey, stored by LedgeJumpGrantTransformControl and read each frame by
    /// UpdateLedgeJump.
    /// </summary>
    private Vector3 startPosLedgeJump;
    private Vector3 targetLedgeOntoPos;
    private Quaternion ledgeJumpStartRotation;
    private Quaternion targetLedgeOntoRotation;
    private float ledgeJumpTimeCounter;
    private CORE_ANIMATION_BEHAVIOR onLedgeJumpDoneBehavior;

    // Member field -- jump
    private bool revokeTransformControlWhenJumpComplete;
    private Vector3 startPosJump;
    private Vector3 targetLandOntoPos;
    private Quaternion jumpStartRotation;
    private Quaternion targetLandOntoRotation;
    private float jumpTimeCounter;
    private CORE_ANIMATION_BEHAVIOR onJumpDoneBehavior;

    // Unity-Events
    private void OnEnable()
    {
        // Reset reads enemyModel and animator, so it is skipped until a model is loaded.
        if (this.enemyModel != null)
        {
            this.Reset();
        }
    }
    private void Awake()
    {
        // PlaySound checks audioPlayer for null; LoadModel uses factory without a check.
        this.factory = factoryPrefab.GetComponent<IGameObjectFactory>();
        this.audioPlayer = audioPlayerPrefab.GetComponent<IAudioPlayer>();

        // Unity calls Awake before OnEnable, so a model loaded here is reset by OnEnable on the
        // first activation.
        if (this.loadAutomatically)
        {
            this.LoadModel(this.enemyModelResource);
        }
    }

    // Methods -- controls
    public void GrantTransformControl(Transform targetToControl)
    {
        this.isGrantedTransformControls_ = true;
        this.targetToControl = targetToControl;
    }
    public void RevokeTransformControl()
    {
        this.isGrantedTransformControls_ = false;
        this.targetToControl = null;
    }

    /// <summary>
    /// Returns false and keeps the current model when the resource does not load as a GameObject.
    /// </summary>
    public bool LoadModel(string resourcePath = "")
    {
        resourcePath = resourcePath == string.Empty ? this.enemyModelResource : resourcePath;
        // Resources.Load returns null for a missing path, and the 'as' cast yields null for an
        // asset that is not a GameObject.
        GameObject prefab = Resources.Load(resourcePath) as GameObject;

        // Whether the model is swapped depends only on DebugNull's result for the prefab.
        bool hasSucceeded =
            WellaVik.Util.DebugNull(prefab, resourcePath);

        if (hasSucceeded)
        {
            this.LoadModel(prefab);
        }

        return hasSucceeded;
    }

    public void LoadModel(GameObject prefab)
    {
        // The new model is produced and placed before the old one is decommissioned, then
        // enemyModel and animator switch to it. Resetting the local position, rotation and scale
        // puts the model exactly on this object. The prefab's root must carry an EnemyModel.
        GameObject model = this.factory.ProduceModel(prefab);
        model.transform.SetParent(this.transform);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;

        if (this.enemyModel != null)
        {
            this.factory.DecommissionModel(this.enemyModel.gameObject);
        }

        this.enemyModel = model.GetComponent<EnemyModel>();
        this.animator = this.enemyModel.animator;
    }

    private void PlaySound(string clipname)
    {
        // A missing player or disabled audio silently skips the clip.
        if (this.playAudio && this.audioPlayer != null)
        {
            this.audioPlayer.PlaySoundAndForget(clipname);
        }
    }

    private void StopOtherActions()
    {
        this.isJumping_ = false;
        this.isLedgeJumping_ = false;
        this.isLedged_ = false;
        this.isLanded_ = false;
        // Starting one jump cancels any other, ends the last landing or ledge, and clears the
        // controlled transform before a new one is granted.
        this.RevokeTransformControl();
    }

    /// <summary>
    /// All four Animator bools and their mirror flags are cleared first, so only the requested
    /// behavior stays set, then coreBehavior_ records it.
    /// </summary>
    private void SetCoreAnimation(CORE_ANIMATION_BEHAVIOR behavior)
    {
        // Reset
        this.animator.SetBool("IsIdle", false);
        this.animator.SetBool("IsLedgeIdle", false);
        this.animator.SetBool("IsRunning", false);
        this.animator.SetBool("IsWalking", false);
        this.isIdling_ = false;
        this.isLedgeIdling_ = false;
        this.isRunning_ = false;
        this.isWalking_ = false;

        // Set
        switch (behavior)
        {
            case CORE_ANIMATION_BEHAVIOR.IDLE:
                this.animator.SetBool("IsIdle", true);
                this.isIdling_ = true;
                break;
            case CORE_ANIMATION_BEHAVIOR.LEDGE_IDLE:
                this.animator.SetBool("IsLedgeIdle", true);
                this.isLedgeIdling_ = true;
                break;
            case CORE_ANIMATION_BEHAVIOR.RUN:
                this.animator.SetBool("IsRunning", true);
                this.isRunning_ = true;
                break;
            case CORE_ANIMATION_BEHAVIOR.WALK:
                this.animator.SetBool("IsWalking", true);
                this.isWalking_ = true;
                break;
        }

        this.coreBehavior_ = behavior;

    }

    /// <summary>
    /// Ledge the enemy to the ledge
    /// </summary>
    /// <param name="targetToControl">The transform that needs to be controlled by the Enemy Controller</param>
    /// <param name="targetLedgePos">The position of the ledge to ledge onto</param>
    /// <param name="targetRotation">The rotation of the ledge to land onto</param>
    /// <param name="defaultAnimationWhenDone">What animation to play when done the ledge jumping</param>
    /// <param name="revokeTransformControlWhenDone">Should the control over the transform be revoke when completing the ledge jumping (typically YES)</param>
    public void LedgeJumpGrantTransformControl(
        Transform targetToControl,
        Vector3 targetLedgePos,
        Quaternion targetRotation,
        CORE_ANIMATION_BEHAVIOR defaultAnimationWhenDone = CORE_ANIMATION_BEHAVIOR.LEDGE_IDLE,
        bool revokeTransformControlWhenDone = true)
    {
        // IsAttacking is cleared in the Animator only; isAttacking_ is kept so the landing step
        // can restore it.
        this.StopOtherActions();
        this.animator.SetBool("IsAttacking", false);

        // Grant Control
        this.GrantTransformControl(targetToControl);
        // When false, targetToControl stays set after landing until it is revoked elsewhere.
        this.revokeTransformControlWhenLedgeJumpComplete = revokeTransformControlWhenDone;

        // Set ledge jump animation
        this.animator.SetTrigger("LedgeJump");

        // Remember Journey start and end rotation
        this.ledgeJumpStartRotation = targetToControl.transform.rotation;
        this.targetLedgeOntoRotation = targetRotation;

        // Ignoring the ledger rotation when caculating the landing position
        Vector3 deltaPos = -this.handLedgePivot.localPosition;
        // The negated pivot offset is rotated into the ledge's orientation. For example, a pivot
        // at local (0, 1.8, 0.3) with an identity targetRotation gives a landing point of
        // targetLedgePos + (0, -1.8, -0.3).
        deltaPos = targetRotation * deltaPos;

        // Only this landing position is offset; the rotation target is the ledge rotation as
        // given.
        this.targetLedgeOntoPos = targetLedgePos + deltaPos;

        // Remember Journey start point
        this.startPosLedgeJump = targetToControl.transform.position;

        // Lerp/Slerp 
        this.ledgeJumpTimeCounter = 0f;

        // After done ledge jumping, revert to default
        this.onLedgeJumpDoneBehavior = defaultAnimationWhenDone;

        // Set Flag
        this.isLedgeJumping_ = true;
    }

    private void UpdateLedgeJump()
    {
        if (this.isLedgeJumping_)
        {
            // If control is revoked mid-jump, for example by Reset, the jump ends here without
            // snapping, restoring animation or setting isLedged_.
            if (this.targetToControl == null)
            {
                this.isLedgeJumping_ = false;
                return;
            }

            // Update counter
            this.ledgeJumpTimeCounter += Time.deltaTime;

            // Calculate progress
            float progress = this.ledgeJumpTimeCounter / this.journeyTimeLedgeJump;
            // quickerProgress reaches 1 at 75% of the journey, so rotation finishes first. With
            // journeyTimeLedgeJump = 0.6, rotation completes at 0.45 s and position at 0.6 s.
            float quickerProgress = this.ledgeJumpTimeCounter / (this.journeyTimeLedgeJump * 0.75f);

            // Clamp between 0 and 100%
            progress = Mathf.Clamp01(progress);
            quickerProgress = Mathf.Clamp01(quickerProgress);

            // Lerp/Slerp position
            Vector3 targetPos = Vector3.zero;
            switch (this.interpolationTypeLedgeJump)
            {
                case JUMP_INTERPOLATION_TYPE.SLERP:
                    targetPos = Vector3.Slerp(this.startPosLedgeJump, this.targetLedgeOntoPos, progress);
                    break;

                case JUMP_INTERPOLATION_TYPE.LERP:
                    targetPos = Vector3.Lerp(this.startPosLedgeJump, this.targetLedgeOntoPos, progress);
                    break;
            }
            // Add an arc to the position
            float arc = this.trajectoryHeightLedgeJump * Mathf.Sin(progress * Mathf.PI);
            // The arc is zero at progress 0 and 1 and peaks at progress 0.5. For example, height 3
            // at progress 0.25 adds 3 × sin(π/4) ≈ 2.12. It uses the transform's current up, which
            // is itself rotating during the jump.
            targetPos += arc * this.targetToControl.up;


            // Lerp/Slerp rotation
            Quaternion targetRotation = Quaternion.identity;
            switch (this.interpolationTypeLedgeJump)
            {
                case JUMP_INTERPOLATION_TYPE.SLERP:
                    targetRotation = Quaternion.Slerp(this.ledgeJumpStartRotation, this.targetLedgeOntoRotation, quickerProgress);
                    break;

                case JUMP_INTERPOLATION_TYPE.LERP:
                    targetRotation = Quaternion.Lerp(this.ledgeJumpStartRotation, this.targetLedgeOntoRotation, quickerProgress);
                    break;
            }

            // Update the controlled transform
            this.targetToControl.transform.position = targetPos;
            this.targetToControl.transform.rotation = targetRotation;

            // Done?
            if (progress >= 1f)
            {
                // Runs on the first frame the counter reaches the journey time. The snap removes
                // any leftover offset from the last interpolated frame.
                this.isLedgeJumping_ = false;

                // Snap to the ledge target pos & rotation
                this.targetToControl.position = this.targetLedgeOntoPos;
                this.targetToControl.rotation = this.targetLedgeOntoRotation;

                // Revoke control
                if (this.revokeTransformControlWhenLedgeJumpComplete)
                {
                    // With control revoked, a later frame finds targetToControl null, so the
                    // now-cleared jump flag stays the only guard.
                    this.RevokeTransformControl();
                }

                // Return the animator back to default idle behavior
                this.SetCoreAnimation(this.onLedgeJumpDoneBehavior);
                // Restores the attack state that was suppressed when the jump began.
                this.animator.SetBool("IsAttacking", this.isAttacking_);

                // Set Flag
                this.isLedged_ = true;
            }
        }
    }

    /// <summary>
    /// Jump the enemy to a new platform
    /// </summary>
    /// <param name="targetToControl">The transform that needs to be controlled by the Enemy Controller</param>
    /// <param name="targetLandPos">The position of the platform to land on</param>
    /// <param name="targetRotation">The rotation of the platform to land onto</param>
    /// <param name="defaultAnimationWhenDone">What animation to play when done jumping</param>
    /// <param name="revokeTransformControlWhenDone">Should the control over the transform be revoke when completing the jump (typically YES)</param>
    public void PlatformJumpGrantTransformControl(
        Transform targetToControl,
        Vector3 targetLandPos,
        Quaternion targetRotation,
        CORE_ANIMATION_BEHAVIOR defaultAnimationWhenDone = CORE_ANIMATION_BEHAVIOR.IDLE,
        bool revokeTransformControlWhenDone = true)
    {
        // Cancels a ledge jump in progress and clears isLedged_, so the shadow can show again once
        // this jump ends.
        this.StopOtherActions();
        this.animator.SetBool("IsAttacking", false);

        // Grant Control
        this.GrantTransformControl(targetToControl);
        this.revokeTransformControlWhenJumpComplete = revokeTransformControlWhenDone;

        // Set jump animation
        this.animator.SetTrigger("Jump");

        // Remember Journey start and end rotation
        this.jumpStartRotation = targetToControl.transform.rotation;
        this.targetLandOntoRotation = targetRotation;

        // No pivot offset here: the controlled transform itself lands on targetLandPos.
        this.targetLandOntoPos = targetLandPos;

        // Remember Journey start point
        this.startPosJump = targetToControl.transform.position;

        // Lerp/Slerp 
        this.jumpTimeCounter = 0f;

        // After done jumping, revert to default
        this.onJumpDoneBehavior = defaultAnimationWhenDone;

        // Set Flag
        this.isJumping_ = true;
    }

    private void UpdatePlatformJump()
    {
        if (this.isJumping_)
        {
            // A control revoked mid-jump ends it without snapping, restoring animation or setting
            // isLanded_.
            if (this.targetToControl == null)
            {
                this.isJumping_ = false;
                return;
            }

            // Update counter
            this.jumpTimeCounter += Time.deltaTime;

            // Calculate progress
            float progress = this.jumpTimeCounter / this.journeyTimeJump;
            // As in UpdateLedgeJump, rotation completes at 75% of journeyTimeJump.
            float quickerProgress = this.jumpTimeCounter / (this.journeyTimeJump * 0.75f);

            // Clamp between 0 and 100%
            progress = Mathf.Clamp01(progress);
            quickerProgress = Mathf.Clamp01(quickerProgress);

            // Lerp/Slerp position
            Vector3 targetPos = Vector3.zero;
            switch (this.interpolationTypeJump)
            {
                case JUMP_INTERPOLATION_TYPE.SLERP:
                    targetPos = Vector3.Slerp(this.startPosJump, this.targetLandOntoPos, progress);
                    break;

                case JUMP_INTERPOLATION_TYPE.LERP:
                    targetPos = Vector3.Lerp(this.startPosJump, this.targetLandOntoPos, progress);
                    break;
            }
            // Add an arc to the position
            float arc = this.trajectoryHeightJump * Mathf.Sin(progress * Mathf.PI);
            // Same sine arc, peaking at trajectoryHeightJump halfway through the journey.
            targetPos += arc * this.targetToControl.up;


            // Lerp/Slerp rotation
            Quaternion targetRotation = Quaternion.identity;
            switch (this.interpolationTypeJump)
            {
                case JUMP_INTERPOLATION_TYPE.SLERP:
                    targetRotation = Quaternion.Slerp(this.jumpStartRotation, this.targetLandOntoRotation, quickerProgress);
                    break;

                case JUMP_INTERPOLATION_TYPE.LERP:
                    targetRotation = Quaternion.Lerp(this.jumpStartRotation, this.targetLandOntoRotation, quickerProgress);
                    break;
            }

            // Update the controlled transform
            this.targetToControl.transform.position = targetPos;
            this.targetToControl.transform.rotation = targetRotation;

            // Done?
            if (progress >= 1f)
            {
                // Snapping to the stored target removes the last frame's interpolation residue.
                this.isJumping_ = false;

                // Snap to the target pos & rotation
                this.targetToControl.position = this.targetLandOntoPos;
                this.targetToControl.rotation = this.targetLandOntoRotation;

                // Revoke control
                if (this.revokeTransformControlWhenJumpComplete)
                {
                    this.RevokeTransformControl();
                }

                // Return the animator back to default idle behavior
                this.SetCoreAnimation(this.onJumpDoneBehavior);
                // Restores IsAttacking from isAttacking_, which the jump start cleared in the
                // Animator.
                this.animator.SetBool("IsAttacking", this.isAttacking_);

                // Set Flag
                this.isLanded_ = true;
            }
        }
    }

    // Methods
    public void SetAttackSpeed(float attackPerSecond)
    {
        // For example, 2 attacks per second gives AttackSpeed 2 / 1.5 ≈ 1.333 and AttackSpeedLedge
        // 2 / 0.88235325 ≈ 2.267.
        float multiplier = attackPerSecond / ANIM_ATTACK_TIME_TO_SPEED_MULTIPLIER;
        this.animator.SetFloat("AttackSpeed", multiplier);

        multiplier = attackPerSecond / LEDGE_ANIM_ATTACK_TIME_TO_SPEED_MULTIPLIER;
        this.animator.SetFloat("AttackSpeedLedge", multiplier);
    }

    // Methods -- Animation
    public void Attack()
    {
        // Flinches, jumps and Reset may change the Animator bool, but only StopAttack and Reset
        // change this flag.
        this.isAttacking_ = true;
        this.animator.SetBool("IsAttacking", true);
    }

    public void StopAttack()
    {
        this.isAttacking_ = false;
        this.animator.SetBool("IsAttacking", false);
    }

    public void Die()
    {
        // The die sound plays only on the first call; repeat calls just set IsDead again. Reset
        // clears isDead_.
        if (!this.isDead_)
        {
            this.PlaySound(this.dieClip);
        }

        this.isDead_ = true;
        this.animator.SetBool("IsDead", true);
    }

    public void Hurt()
    {
        // Without flinchWhenHurt, only the hurt sound plays and attacking is not interrupted.
        if (this.flinchWhenHurt)
        {
            this.animator.SetTrigger("Hurt");
            this.isFlinching_ = true;

            // Start Flinch counter
            this.flinchTimer = this.flinchDuration;

            // Stop Attacking
            this.animator.SetBool("IsAttacking", false);
        }
        // Plays on every call, whether or not the enemy flinches.
        this.PlaySound(this.hurtClip);
    }

    public void Walk()
    {
        this.SetCoreAnimation(CORE_ANIMATION_BEHAVIOR.WALK);
    }

    public void Idle()
    {
        this.SetCoreAnimation(CORE_ANIMATION_BEHAVIOR.IDLE);
    }

    public void LedgeIdle()
    {
        this.SetCoreAnimation(CORE_ANIMATION_BEHAVIOR.LEDGE_IDLE);
    }

    public void Run()
    {
        this.SetCoreAnimation(CORE_ANIMATION_BEHAVIOR.RUN);
    }

    /// <summary>
    /// Needs a loaded model, since it uses enemyModel and animator. Rebind returns the Animator to
    /// its initial state, then the default core animation is applied and ChangeCoreBehavior is
    /// triggered. SetAttackSpeed(1) gives AttackSpeed ≈ 0.667 and AttackSpeedLedge ≈ 1.133.
    /// </summary>
    public void Reset()
    {
        // Reset Flags
        this.isIdling_ = false;
        this.isLedgeIdling_ = false;
        this.isRunning_ = false;
        this.isJumping_ = false;
        this.isLanded_ = false;
        this.isLedged_ = false;
        this.isLedgeJumping_ = false;
        // Clearing targetToControl, together with the cleared jump flags, stops any jump on the
        // next Update.
        this.RevokeTransformControl();
        this.isDead_ = false;
        this.isFlinching_ = false;
        this.isWalking_ = false;
        this.StopAttack();

        this.enemyModel.transform.localPosition = Vector3.zero;
        this.animator.Rebind();
        this.SetCoreAnimation(this.defaultCoreAnimation);
        this.animator.SetTrigger("ChangeCoreBehavior");

        // Reset Attack Speed
        this.SetAttackSpeed(1f);
    }

    public void RaiseEventOnAttackAnimationHit()
    {
        // Invoking an event with no subscribers throws NullReferenceException, so the call is
        // skipped.
        if (OnAttackAnimationHit != null)
        {
            OnAttackAnimationHit();
        }
    }

    private void UpdateFlinchDuration()
    {
        this.flinchTimer -= Time.deltaTime;

        // A new Hurt during a flinch resets flinchTimer, which extends the flinch.
        if (this.flinchTimer <= 0f && this.isFlinching_)
        {
            this.isFlinching_ = false;

            // Make him attack again if he had hurt attacking
            this.animator.SetBool("IsAttacking", this.isAttacking_);
        }
    }

    // Main
    private void Update()
    {
        // The flinch runs before the jumps, so a flinch ending mid-jump sets IsAttacking in the
        // Animator even while the jump has it cleared.
        this.UpdateFlinchDuration();
        this.UpdateLedgeJump();
        this.UpdatePlatformJump();
        this.UpdateShadow();
    }

    private void UpdateShadow()
    {
        // The shadow is hidden while jumping, ledge jumping or hanging on a ledge. SetActive is
        // called only when the state actually changes.
        if (this.IsJumping || this.IsLedgeJumping || this.IsLedged)
        {
            if (this.shadow.activeSelf) this.shadow.SetActive(false);
        }
        else
        {
            if (!this.shadow.activeSelf) this.shadow.SetActive(true);
        }
    }

    /// <summary>
    /// Hurt runs after the delay. Unity stops the coroutine if this object is deactivated before
    /// then.
    /// </summary>
    private System.Collections.IEnumerator FlinchWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.Hurt();
    }

    /// <summary>
    /// Each call starts its own coroutine, so two quick calls lead to two Hurt calls.
    /// </summary>
    private void OnHurt()
    {
        this.StartCoroutine(
            this.FlinchWithDelay(this.flinchDelay)
        );
    }
}
