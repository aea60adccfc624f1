using PathologicalGames;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Script attached to a Zombie game object. 
/// This script contains methods to handle enemy pathing and AI, HP counter,
/// as well as animation and controlling model render for enemy.
/// </summary>
public class EnemyZombie : MonoBehaviour
{
	/// <summary>
	/// Pooled zombie: Awake builds the model once, and OnSpawned resets every per-life field,
	/// because the same instance is reused after each Despawn.
	/// </summary>
	NavMeshAgent agent;
    HoverBar hpbar;
    Transform currTarget;
    bool isJumping;
    IEnumerator jump;
    bool isOnVehicle;
    bool isClinging;
    double hp;
    double maxhp;
    double basemaxhp;
    double basereward;
    double attackdamage;
    public float attacksPerSecond;
    float deadTimer;

	/// <summary>
	/// Enemy State, such as Idle, Moving, or Attacking. 
	/// </summary>
	public enum AiState
	{
		/// <summary>
		/// Description of enum "AiState".
		/// </summary>
        Idle,
		/// <summary>
		/// Description of enum "AiState".
		/// </summary>
		Moving,
		/// <summary>
		/// Description of enum "AiState".
		/// </summary>
		Attacking,
		/// <summary>
		/// Description of enum "AiState".
		/// </summary>
		Dead,
    };
    //State Machine for the zombie
    AiState currState;

    public enum ZombieType
    {
        Normal,
        Boss,
    };
    /// <summary>
    /// Description of field "zombieType".
    /// </summary>
    public ZombieType zombieType;
    /// <summary>
    /// Description of field "mdlPrefab".
    /// </summary>
    public GameObject mdlPrefab;
    EnemyController controller;
    /// <summary>
    /// Description of field "deadTime".
    /// </summary>
    float deadTime = 3.5f;

    //Creates components and get references for class variables.
    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        // These speeds are set again in OnSpawned, so round data changed between spawns still
        // takes effect.
        agent.speed = GameData.Instance.rounddata.ZombieWalkSpeed;
        agent.acceleration = GameData.Instance.rounddata.ZombieWalkAcceleration;

        if (mdlPrefab != null)
        {
            // The model is built only once per pooled object. Later spawns only swap the mesh
            // through LoadModel.
            GameObject model = Instantiate(mdlPrefab, transform.position, Quaternion.identity);
            model.transform.SetParent(transform);
            model.transform.localScale = Vector3.one;
            // With no mdlPrefab, controller stays null, and OnSpawned and Parabola dereference it
            // without checking, so a prefab for this class needs mdlPrefab set.
            controller = model.GetComponent<EnemyController>();
            //Handles the HIT event hook for enemy attack model animation
            controller.OnAttackAnimationHit += SwingHit;
        }

        // The base values are read once in Awake, so a change to ZombieHP or ZombieReward in round
        // data reaches only newly created objects, not pooled ones.
        basemaxhp = GameData.Instance.rounddata.ZombieHP;
        basereward = GameData.Instance.rounddata.ZombieReward;
    }

    /// <summary>
    /// Called as soon as the zombie is spawned in the world
    /// it will initialize all values and reattach to enemy spawner
    /// </summary>
    /// <param name="pool"></param>
    void OnSpawned(SpawnPool pool)
    {
        // The Rigidbody may still carry the knock-back velocity given on death in chase mode, so
        // it is cleared before reuse.
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        isJumping = false;
        isOnVehicle = false;
        isClinging = false;

        // Turning the object off and on restarts its components, which clears any coroutines still
        // running from the previous life.
        gameObject.SetActive(false);
        gameObject.SetActive(true);

        //deadTimer refers to how long this object will stay in the world 
        //before returning to spawn pool. Reset this
        deadTimer = 0;

        //Reset anything agent related.
        agent.enabled = false;
        // Re-enabling the agent places it back on the NavMesh at the spawn position and drops any
        // stale off-mesh link.
        agent.enabled = true;

        agent.speed = GameData.Instance.rounddata.ZombieWalkSpeed;
        agent.acceleration = GameData.Instance.rounddata.ZombieWalkAcceleration;
        agent.velocity = Vector3.zero;
        agent.ResetPath();

        // A pooled body may show a different model each time it spawns.
        controller.LoadModel(ZombieSpawner.Instance.GetRandomModel().gameObject);

        // At wave 0, Math.Pow gives 0, so hp starts at 0 and the zombie dies on its first Update.
        // Wave 1 gives the base values, and wave 10 gives about 19.95 times base HP (10^1.3) and
        // about 15.85 times base damage (10^1.2).
        int waveCount = GameController.Instance.currentWave;
        //Determines HP of this zombie
        if (zombieType == ZombieType.Boss)
        {
            maxhp = GameData.Instance.rounddata.ZombieBossMultiplier * basemaxhp * Math.Pow(waveCount, 1.3);
            attackdamage = GameData.Instance.rounddata.ZombieBossMultiplier * GameData.Instance.rounddata.ZombieDPS * Math.Pow(waveCount, 1.2);
        }
        else
        {
            maxhp = (basemaxhp * Math.Pow(waveCount, 1.3));
            attackdamage = GameData.Instance.rounddata.ZombieDPS * Math.Pow(waveCount, 1.2);
        }

        // The hp/maxhp ratio drawn by the health bar starts at exactly 1.
        hp = GetMaxHp();

        //Resets Healthbar
        if (hpbar == null)
        {
            // A health bar is created only on the first spawn, and later spawns reuse it.
            hpbar = HealthBarManager.Instance.MakeHealthBar(transform);
        }
        else
        {
            hpbar.Reset();
        }

        // currState is set directly first, so the Moving transition always starts from a known
        // state after reuse.
        currState = AiState.Idle;
        ChangeState(AiState.Moving);
    }


    /// <summary>
    /// Gets HP value.
    /// </summary>
    /// <returns></returns>
    public double GetHP()
    {
        return hp;
    }

	/// <summary>
	/// Gets max HP value.
	/// </summary>
	/// <returns></returns>
	double GetMaxHp()
    {
        return maxhp;
    }


    /// <summary>
    /// Get coin reward based on current wave and type of zombie
    /// </summary>
    /// <returns></returns>
    double GetCoinReward()
    {
        // The reward uses the wave current at death, not at spawn. At wave 10 a normal zombie pays
        // basereward times 10^1.1, which is about 12.6 times.
        int waveCount = GameController.Instance.currentWave;
        if (zombieType == ZombieType.Boss)
        {
            return (GameData.Instance.rounddata.ZombieBossMultiplier * basereward * Math.Pow(waveCount, 1.1));
        }
        else
        {
            return (basereward * Math.Pow(waveCount, 1.1));
        }
    }

    //Target a wall
    /// <summary>
    /// Sets targets and its destination and speed and animation based on Target Wall Parameters.
    /// </summary>
    /// <param name="wall">parameter.</param>
    void DoTargetWall(Transform wall)
    {
        // The plane lies on the wall's face, and the ray runs from the zombie along -wall.forward.
        // It hits only when the zombie stands on the side the normal points to, and then targets
        // the point straight across on the wall face.
        Plane plane = new Plane(wall.forward, wall.position);
        Ray ray = new Ray(transform.position, -wall.forward);
        float rayhitdist = 0f;

        //Condition statment if y-length from zombie to the target gate is less than 0
        if (plane.Raycast(ray, out rayhitdist))
        {
            currTarget = wall.transform;

            //Destination of agent becomes the point raytraced from enemy towards the gate.
            agent.destination = ray.GetPoint(rayhitdist);
            agent.Resume();

            if (controller)
            {
                controller.Walk();
            }
        }
        else
        {
            // When the ray misses, the zombie heads for the wall's pivot instead.
            DoTarget(wall);
        }
    }

	// Target something, like allies
	/// <summary>
	/// Sets targets and its destination and speed and animation based on Target Parameters.
	/// </summary>
    /// <param name="target">parameter.</param>
    void DoTarget(Transform target)
    {
        currTarget = target.transform;

        // A clinging zombie has its agent disabled, so only the target is updated, and the zombie
        // keeps attacking from its cling point.
        if (agent.enabled)
        {
            agent.destination = currTarget.position;
            agent.Resume();
        }

        // A clinging zombie keeps its ledge animation, so walk and run are not triggered for it.
        if (controller && !isClinging)
        {
            if (GameController.gameMode == GameController.GameMode.CHASE)
            {
                if (isOnVehicle)
                {
                    controller.Walk();
                }
                else
                {
                    controller.Run();
                }
            }
            else
            {
                controller.Walk();
            }
        }
    }



	//Switching between states use this function, it helps for future expansion and control :)
	/// <summary>
	/// Changes the current state and  does operations related to it.
	/// </summary>
    /// <param name="newState">parameter.</param>
    public void ChangeState(AiState newState)
    {
        switch (newState)
        {
            case AiState.Idle:
                //Stops Path
                if (agent.enabled)
                {
                    agent.Stop();
                }
                if (controller && !isClinging)
                {
                    controller.Idle();
                }
                break;

            case AiState.Moving:
                //Grabs a random target from current list of ally that is on the battlefield.
                GameUnit target = HeroManager.Instance.GetRandomAliveTarget();
                // When no ally is alive, the zombie drops to Idle, and Update retries Moving on
                // the next frame.
                if (target == null || target.GetHP() <= 0)
                {
                    currTarget = null;
                    ChangeState(AiState.Idle);
                    return;
                }
                else
                {
                    DoTarget(target.transform);
                }
                break;
            case AiState.Attacking:
                //Stops agent when attacking
                agent.velocity = Vector3.zero;
                if (agent.isOnNavMesh || agent.isOnOffMeshLink)
                {
                    agent.Stop();
                }
                break;
            case AiState.Dead:
                // The running jump is stopped, so a zombie killed mid-jump is not landed.
                if (jump != null)
                {
                    StopCoroutine(jump);
                }

                //Chance of getting an item upon death
                float itemchance = UnityEngine.Random.Range(0f, 1f);
                // Random.Range(0,1) is below DropChance with probability DropChance, so 0 never
                // drops and 1 always does.
                if (itemchance < GameData.Instance.rounddata.DropChance)
                {
                    ItemManager.Instance.SpawnRandomItem(GameController.Instance.currentWave, 0f, false);
                }

                // Gold and loot are granted here, once. Update only calls ChangeState(Dead) while
                // the state is not Dead yet.
                GameController.Instance.currentGold += GetCoinReward();
                agent.velocity = Vector3.zero;
                if (agent.isOnNavMesh || agent.isOnOffMeshLink)
                {
                    agent.Stop();
                }

                if (controller)
                {
                    controller.Die();
                }

                if (GameController.gameMode == GameController.GameMode.CHASE && !isOnVehicle)
                {
                    // In chase mode a zombie on the ground is thrown backwards against the
                    // movement direction, so it falls behind.
                    GetComponent<Rigidbody>().velocity = -GameEnvironment.Instance.GetMovementDir() * 7;
                }
                //Spawns Coin FX
                CanvasFXManager.Instance.CoinFX(transform.position);

                // The object stays in the world for deadTime seconds after this, and Update
                // despawns it later.
                ZombieSpawner.Instance.RemoveZombie(this);
                break;
        }

        // The Moving case returns once it has recursed into Idle, so Idle stays recorded.
        currState = newState;
    }

	/// <summary>
	/// Get the current state.
	/// </summary>
    /// <returns></returns>
    public AiState GetCurrentState()
    {
        return currState;
    }

	/// <summary>
	/// Damages the enemy with delay.
	/// </summary>
    /// <param name="amt">parameter.</param>
    /// <param name="delay">parameter.</param>
    public void Damage(double amt, float delay)
    {
        // Each call starts its own coroutine. Disabling the object or respawning it through the
        // pool cancels pending hits.
        StartCoroutine(DelayedDamage(amt, delay));
    }

    
    /// <summary>
    /// Coroutine which waits until desired delay is over and damages the enemy.
    /// </summary>
    /// <param name="amt">parameter.</param>
    /// <param name="delay">parameter.</param>
    /// <returns></returns>
    IEnumerator DelayedDamage(double amt, float delay)
    {
        yield return new WaitForSeconds(delay);
        Damage(amt);
    }

	/// <summary>
	/// Damage the enemy.
	/// </summary>
    /// <param name="amt">parameter.</param>
    public void Damage(double amt)
    {
        bool iscrit = false;
        // About a 20% chance to crit, which doubles the damage before the variance below.
        if (UnityEngine.Random.Range(0f, 1f) > 0.8f)
        {
            iscrit = true;
            amt *= 2;
        }

        // The ±10% spread and a flat 0–2 bonus apply after the crit. A 100 hit lands between 90
        // and 112, and a crit between 180 and 222.
        amt *= UnityEngine.Random.Range(0.9f, 1.1f);
        amt += UnityEngine.Random.Range(0f, 2f);
        
        CanvasFXManager.Instance.DmgFX(transform.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 2, UnityEngine.Random.Range(-0.5f, 0.5f)), amt, iscrit);

        // HP may go negative. Death is checked in Update, not here, so hits on a dead zombie still
        // show numbers but grant nothing more.
        hp -= amt;

        if (controller)
        {
            if (zombieType == ZombieType.Boss)
            {
                controller.flinchWhenHurt = false;
                controller.Hurt();
            }
            else
            {
                // Clinging zombies, and zombies on the ground in chase mode, do not flinch, so
                // their position or cling pose is not broken.
                if (isClinging || (!isOnVehicle && GameController.gameMode == GameController.GameMode.CHASE))
                {
                    controller.flinchWhenHurt = false;
                }
                else
                {
                    controller.flinchWhenHurt = true;
                }
                controller.Hurt();
            }
        }
    }
    //Damages the ally that is the current target.
    void SwingHit()
    {
        // This is the hit frame of the attack animation. Damage lands only if the zombie is still
        // attacking at that moment.
        if (currState == AiState.Attacking)
        {
            GameUnit target = currTarget.GetComponent<GameUnit>();
            if (currTarget && target != null)
            {
                target.Damage(attackdamage);
            }
        }
    }
    /// <summary>
    /// Handles the jumping logic of the zombie.
    /// </summary>
    /// <param name="agent">parameter.</param>
    /// <returns></returns>
	IEnumerator Parabola(NavMeshAgent agent)
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 startPos = agent.transform.position;
        Vector3 endPos = data.endPos + Vector3.up * agent.baseOffset;
        // The facing is flattened to the horizontal plane, so the landing rotation does not pitch.
        Vector3 dir = new Vector3(currTarget.position.x - transform.position.x, 0, currTarget.position.z - transform.position.z);

        bool willcling = false;

        if (zombieType == ZombieType.Boss)
        {
            willcling = false;
        }
        else
        {
            // A normal zombie has a 50% chance to try to cling, and bosses never cling.
            if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
            {
                willcling = false;
            }
            else
            {
                willcling = true;
            }
        }

        if (willcling)
        {
            ClingPoint clingPoint = GameEnvironment.Instance.GetAvailableClingPoint(transform.position);
            if (clingPoint != null)
            {
                // The cling point is claimed by this zombie, so others are not handed the same
                // spot.
                clingPoint.user = transform.gameObject;
                controller.LedgeJumpGrantTransformControl(transform, clingPoint.transform.position, clingPoint.transform.rotation, EnemyController.CORE_ANIMATION_BEHAVIOR.LEDGE_IDLE, true);
            }
            else
            {
                // When no cling point is free, the zombie falls back to landing on the platform.
                willcling = false;
            }
        }
        if (!willcling)
        {
            controller.PlatformJumpGrantTransformControl(transform, endPos, Quaternion.FromToRotation(Vector3.forward, dir.normalized), EnemyController.CORE_ANIMATION_BEHAVIOR.WALK, true);
        }

        //Wait until they are done
        while (controller.IsJumping || controller.IsLedgeJumping)
        {
            // The agent is held still every frame, so it cannot move along the link while the
            // controller drives the transform.
            agent.Stop();
            yield return null;
        }

        controller.RevokeTransformControl();

        // The link is completed only after control returns, so the agent picks up from the landing
        // position.
        agent.CompleteOffMeshLink();

        if (willcling)
        {
            // A clinging zombie leaves navigation for good in this life. Its agent is re-enabled
            // only in OnSpawned.
            agent.enabled = false;
            isClinging = true;
        }
        else
        {
            isOnVehicle = true;
            agent.Resume();
        }

        isJumping = false;
    }

    /// <summary>
    /// Update for this script.
    /// </summary>
    void Update()
    {
        // Death is resolved before the state switch, so a dead zombie skips the Moving and
        // Attacking logic this frame.
        if (hp <= 0 && GetCurrentState() != AiState.Dead)
        {
            ChangeState(AiState.Dead);
        }

        GameUnit target = null;
        if (currTarget)
        {
            target = currTarget.GetComponent<GameUnit>();
        }

        switch (currState)
        {
            case AiState.Idle:
                ChangeState(AiState.Moving);
                break;
            case AiState.Moving:
                //Target is null or is inactive throw back to Idle
                if (currTarget == null || 
                    (currTarget && (!currTarget.gameObject.activeSelf || (target && target.GetHP() <= 0))))
                {
                    ChangeState(AiState.Idle);
                }
                //Maintains a check.
                else
                {
                    //If HP is in positive and the wall is initialized then
                    if (HeroManager.Instance.forwardWall != null && currTarget != HeroManager.Instance.forwardWall.transform && HeroManager.Instance.forwardWall.GetHP() > 0)
                    {
                        Vector3 diff = HeroManager.Instance.forwardWall.transform.position - transform.position;
                        Vector3 forward = HeroManager.Instance.forwardWall.transform.forward;
                        float dot = Vector3.Dot(diff, forward);
                        
                        // A negative dot means the zombie is in front of the forward wall, so
                        // while the wall stands it is attacked first.
                        if (dot < 0)
                        {
                            DoTargetWall(HeroManager.Instance.forwardWall.transform);
                        }

                    }
                    //The wall is uninitialized and current target is not ally mech and is active.
                    if (HeroManager.Instance.forwardWall == null || HeroManager.Instance.forwardWall.GetHP() <= 0)
                    {
                        // When the wall is gone or broken, every zombie switches to the ally mech
                        // while it is active.
                        if (currTarget != HeroManager.Instance.allyMech.transform && HeroManager.Instance.allyMech.gameObject.activeSelf)
                        {
                            DoTarget(HeroManager.Instance.allyMech.transform);
                        }
                    }

                    if (controller && controller.IsFlinching)
                    {
                        agent.velocity = Vector3.zero;
                        if (agent.isOnNavMesh || agent.isOnOffMeshLink)
                        {
                            if (agent.enabled)
                            {
                                agent.Stop();
                            }
                        }
                    }
                    else
                    {
                        if (agent.enabled)
                        {
                            agent.Resume();
                        }
                    }


                    if (GameController.gameMode == GameController.GameMode.CHASE && !isOnVehicle && !isClinging)
                    {
                        // Not jumping
                        if (!isJumping)
                        {
                            // Look towards direction of agent movement, pretty rudamentary.
                            transform.LookAt(transform.position + GameEnvironment.Instance.GetMovementDir());
                        }
                        // The jump starts only once per off-mesh link, and isJumping is cleared by
                        // Parabola when the jump ends.
                        if (agent.isOnOffMeshLink && !isJumping)
                        {
                            isJumping = true;
                            jump = Parabola(agent);
                            StartCoroutine(jump);
                        }

                    }

                    // If the enemy is close enough to their target then attack, unncessary checks for ease of reading
                    if (isClinging || Vector3.SqrMagnitude(agent.destination - transform.position) < 1.8f * 1.8f)
                    {
                        if (!isJumping)
                        {
                            Util.LookAt(transform, currTarget, 150);
                            ChangeState(AiState.Attacking);
                        }
                    }
                }
                break;
            case AiState.Attacking:
                if (agent.enabled)
                {
                    agent.Stop();
                    agent.velocity = Vector3.zero;
                }
                //Current target is null or enemy is not active or if HP of the target is 0
                if (currTarget == null || (currTarget && (!currTarget.gameObject.activeSelf ||(target && target.GetHP() <= 0))))
                {
                    if (controller)
                    {
                        controller.StopAttack();
                    }
                    ChangeState(AiState.Idle);
                }
                else
                {
                    if (controller && controller.IsFlinching)
                    {
                        controller.StopAttack();
                    }
                    else
                    {
                        if (!isClinging)
                        {
                            //Allow turning towards the direction of the attack
                            if (target.GetComponent<ForwardWall>() == null)
                            {
                                Util.LookAt(transform, currTarget, 150);
                            }
                            else
                            {
                                //Since the wall is wide this prevents rotation glitch.
								Util.LookAt(transform, transform.position - currTarget.forward, 150);
                            }
                        }

                        //Attacking
                        if (target && controller)
                        {
                            // Each zombie swings at a rate within ±10% of the base, so groups fall
                            // out of sync.
                            controller.SetAttackSpeed(attacksPerSecond * UnityEngine.Random.Range(0.9f, 1.1f));
                            controller.Attack();
                        }
                    }

                    //For some reason the current target becomes the ally while attacking, this addition prevents the attack animation of the enemy.
                    if (target.GetComponent<Ally>() != null && HeroManager.Instance.allyMech.gameObject.activeSelf)
                    {
                        if (controller)
                        {
                            controller.StopAttack();
                        }
                        ChangeState(AiState.Idle);
                    }
                }
                break;
            case AiState.Dead:
                deadTimer += Time.deltaTime;
                // The 3.5 second delay gives the death animation time to play before the object
                // goes back to the pool.
                if (deadTimer > deadTime)
                {
                    deadTimer = 0;
                    //Only when dead we remove from list and despawns it.
                    ZombieSpawner.Instance.deadzombies.Remove(this);
                    PoolManager.Pools["Enemies"].Despawn(transform);
                }
                break;
        }
        
        // maxhp is never 0 after spawning at wave 1 or higher, so the ratio is finite.
        hpbar.value = (float)(hp / GetMaxHp());
        hpbar.maxvalue = 1f;
    }
}
