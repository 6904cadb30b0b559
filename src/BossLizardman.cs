/*
 * Runs a 2D lizardman boss as a state machine that patrols a zone centred on its entry point.
 * Inside that zone it chooses between walking, a melee hit, a fired bullet and a teleport. Each
 * physics step while playing does three things: it advances the idle and move logic, it counts
 * down the boss's stay, and it checks head and leg contact with the player. Most actions only set
 * an animator parameter and a state. Animation events then deal the damage, spawn the bullet, move
 * the body or return the boss to Idle, so each action depends on its clip firing those events in
 * order. Only player spider-silk hits lower hP, and once the boss is in Die it accepts no further
 * state changes.
 */
using UnityEngine;

public class BossLizardman : BossManager {

    [Header("Property")]
    [SerializeField] float hP;
    [SerializeField] float damageCollision;
    [SerializeField] float damageAttackHand;

    [Header("Property Bullet")]
    [SerializeField] float damageBullet;
    [SerializeField] float speedBullet;
    [SerializeField] Transform tfPointAttackBullet;
    [SerializeField] GameObject objBulletBossLizardman;

    /// <summary>
    /// How long, in seconds, the boss may stay out before it disappears. It is counted only while
    /// the boss is active, and it only takes effect when the boss is Idle.
    /// </summary>
    [SerializeField] float timeBossAppear = 20;
    [Header("AI")]
    [SerializeField] float limitBossAction = 5;
    [SerializeField] float limitDetectPlayer = 10;
    [SerializeField] float speedMove = 5;
    [SerializeField] float limitAttackRange = 5;
    [SerializeField] float distanceMaxTeleport = 5;
    [Tooltip("khoang cach toi thieu khi chuyen toi player")]
    [SerializeField] float distanceMinCheckPlayer = 0.5f;
    [SerializeField] float forcePushOutBullet = 100;
    /// <summary>
    /// x is the minimum and y the maximum of the random idle duration, in seconds, drawn before
    /// each automatic action.
    /// </summary>
    [SerializeField] Vector2 limitTimeIdle = new Vector2(2,3);

    [Header("Point Check")]
    [SerializeField] Transform tfPointCheckForward;
    [SerializeField] Transform tfPointCheckHead;
    [SerializeField] Transform tfPointCheckLeg;

    [Header("Sound")]
    [SerializeField]AudioClip aCAttackBullet;
    [SerializeField]AudioClip aCAttackNear;
    [SerializeField]AudioClip aCUndergoDamage;
    [SerializeField]AudioClip aCDie;

    /// <summary>
    /// Centre of the patrol zone, set on each BossAppear.
    /// </summary>
    Vector2 localEntry;
    /// <summary>
    /// Shared target x, written by BossMove, BossAttackRange and BossTeleport. The move loop and
    /// the teleport animation event read it.
    /// </summary>
    Vector2 localTarget;

    /// <summary>
    /// Idle duration to wait before the next BossAction, redrawn each time one fires.
    /// </summary>
    float timeIdle;
    float timeIdleCurrent;

    /// <summary>
    /// Seconds spent active since the last BossAppear, compared against timeBossAppear.
    /// </summary>
    float timeBossAppearCurrent = 0;

    delegate void DelegateActionAttackNext();
    DelegateActionAttackNext actionAttackNext;


    CapsuleCollider2D collider;
    Rigidbody2D rig;
    Animator animator;

    /// <summary>
    /// Caches the animator, collider and body that every later call relies on.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
        collider = GetComponent<CapsuleCollider2D>();
        rig = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Registers the death check as a finish-game condition, then starts hidden and inactive until
    /// BossAppear is called.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;

        ChangeBossState(BossState.Hide);
        gameObject.SetActive(false);
    }

    #region EventConditions
    //Condition
    bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        // Reports the game condition as met only after the boss has died.
        if (bossState==BossState.Die)
        {
            return true;
        }
        return false;
    }
    #endregion

    public override void ChangeBossState(BossState _bossState)
    {
        // Die is terminal: once it is reached, every later state request is dropped, including
        // those from BossAppear and the animation events.
        if (bossState != BossState.Die)
        {
            base.ChangeBossState(_bossState);
        }
    }

    public override void BossAppear(Vector2 local)
    {
        if (bossState != BossState.Die)
        {

            // Toggling the object off and then on runs its disable and enable callbacks again
            // before it is placed at the new position.
            gameObject.SetActive(false);

            gameObject.SetActive(true);
            transform.position = local;
            localEntry = local;
            // Only x matters to the move loop, so y is left as it was.
            localTarget.x = local.x;

            // The body stays kinematic through the appear animation; EventAniamtionEndAppear
            // switches it back to dynamic.
            rig.bodyType = RigidbodyType2D.Kinematic;

            timeIdleCurrent = 0;
            timeIdle = Random.Range(limitTimeIdle.x, limitTimeIdle.y);
            // Resetting the idle and stay timers gives every appearance a full timeBossAppear and
            // a fresh idle wait.
            timeBossAppearCurrent = 0;

            ChangeBossState(BossState.Appear);
             animator.SetBool("isAppear", true);
        }
    }

    void EventAniamtionEndAppear()
    {
        // Animation event at the end of the appear clip. It restores physics and hands control to
        // the Idle loop.
        rig.bodyType = RigidbodyType2D.Dynamic;
        ChangeBossState(BossState.Idle);
    }

    public override void BossDisappear()
    {
        // Called from TimeBossAppearUpdate once the stay time runs out. The hide itself happens in
        // EventAnimationEndDispapear when the clip ends.
        base.BossDisappear();
        animator.SetBool("isAppear", false);
        ChangeBossState(BossState.Disappear);
    }

    void EventAnimationEndDispapear()
    {
        // The death check keeps a dying boss from being hidden and deactivated by a late disappear
        // event.
        if (bossState != BossState.Die)
        {
            ChangeBossState(BossState.Hide);
            gameObject.SetActive(false);
        }
    }


    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // No AI, timers or contact damage run unless the game is in the Playing status.
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
        AIBoss();

        TimeBossAppearUpdate();

        CheckPointDamagePlayer();
        }
    }

    void AIBoss()
    {
        if (bossState == BossState.Idle)
        {
            timeIdleCurrent += Time.fixedDeltaTime;
            // When the random idle wait expires, it is redrawn and an action is chosen.
            if (timeIdleCurrent > timeIdle)
            {
                timeIdleCurrent = 0;
                timeIdle = Random.Range(limitTimeIdle.x,limitTimeIdle.y);
                BossAction();
            }

            // Leash check. When the boss has drifted past the zone edge, it walks back to a random
            // x between the entry and the edge on its current side. This check still runs in the
            // same step after BossAction, and when it fires, its BossMove sets the state to Move.
            if (Mathf.Abs(transform.position.x-localEntry.x)>limitBossAction)
            {
                Vector2 localTargetBack;
                if (transform.position.x>localEntry.x)
                {
                    localTargetBack = new Vector2(Random.Range(localEntry.x,localEntry.x+limitBossAction),transform.position.y);
                }
                else 
                {
                    localTargetBack = new Vector2(Random.Range(localEntry.x,localEntry.x-limitBossAction),transform.position.y);
                }
                BossMove(localTargetBack);
            }
        }
        else if (bossState == BossState.Move)
        {

            // A player within distanceMinCheckPlayer ahead interrupts the walk with a melee
            // attack.
            if (Physics2D.Raycast(tfPointCheckForward.position,-transform.right,distanceMinCheckPlayer,Singleton<LayerManager>.instance.iLayerMaskPlayer))
            {

                animator.SetBool("isMove", false);
                ChangeBossState(BossState.Attack);
                BossAttackNear();
            }
            else{
                // Walks only along x toward localTarget.x. MoveTowards lands exactly on the
                // target, so the equality check below ends the walk.
                transform.position = new Vector2(Mathf.MoveTowards(transform.position.x,localTarget.x,speedMove*Time.fixedDeltaTime),transform.position.y);
                if (transform.position.x == localTarget.x)
                {
                    animator.SetBool("isMove", false);
                    ChangeBossState(BossState.Idle);
                    // Arriving switches the boss to Idle and chooses the next action at once,
                    // without waiting.
                    BossAction();
                }
            }
        }
    }

    void BossAction()
    {
        // One offset is measured from the boss and one from the zone centre; only their x and y
        // parts are used below.
        Vector2 distancePlayerForward = Singleton<PlayerManager>.instance.tfPlayer.position - transform.position;
        Vector2 distancePlayerForBossEntry = (Vector2) Singleton<PlayerManager>.instance.tfPlayer.position - localEntry;

        // Player inside the zone: the choice depends on horizontal distance to the boss.
        if (Mathf.Abs(distancePlayerForBossEntry.x)< limitBossAction)
        {
            // Within 1 unit horizontally, the boss uses melee if the player is also within 2 units
            // vertically; otherwise it runs the ranged routine, which at this distance can only
            // step closer or do nothing.
            if (Mathf.Abs(distancePlayerForward.x)<=1)
            {
                if (Mathf.Abs(distancePlayerForward.y)<2)
                {
                    BossAttackNear();
                }
                else 
                {
                    BossAttackRangePlayer();
                }
            }
            else if (Mathf.Abs(distancePlayerForward.x)<=2) 
            {

                // Between 1 and 2 units, the integer range gives 1 or 2. Choice 1 walks to 0.75
                // short of the player, and choice 2 runs the ranged routine. For example, with the
                // boss at x 0 and the player at x 1.5, the walk target is 0 + 1.5 − 0.75 = 0.75.
                switch (Random.Range(1,3))
                {
                    case 1:
                    BossMove(new Vector2(transform.position.x+ distancePlayerForward.x - Mathf.Sign(distancePlayerForward.x)*0.75f,transform.position.y));
                    break;

                    case 2:
                    BossAttackRangePlayer();
                    break;

                    default:
                    BossAction();
                    break;
                }
            }
            else 
            {
                // Beyond 2 units, the draw gives 1, 2 or 3, which adds a teleport to the same
                // point 0.75 short of the player.
                switch (Random.Range(1,4))
                {
                    case 1:
                    BossMove(new Vector2(transform.position.x+ distancePlayerForward.x - Mathf.Sign(distancePlayerForward.x)*0.75f,transform.position.y));
                    break;

                    case 2:
                    BossAttackRangePlayer();
                    break;

                    case 3:
                    BossTeleport(new Vector2(transform.position.x+ distancePlayerForward.x - Mathf.Sign(distancePlayerForward.x)*0.75f,transform.position.y));
                    break;

                    default:
                    BossAction();
                    break;
                }
            }
        }
        else if (Mathf.Abs(distancePlayerForBossEntry.x)< limitBossAction + 5)
        {
            // The player is outside the zone but within 5 more units, so the boss only tries its
            // ranged routine.
            BossAttackRangePlayer();
        }
        else 
        {
            // The player is far from the zone, so the boss teleports back to its entry point.
            BossTeleport(localEntry);
        }
    }

    void BossMove(Vector2 localMoveTarget)
    {
        // The target is clamped into the zone. For example, with entry 10 and limit 5, a target of
        // 17 becomes 15.
        localMoveTarget = new Vector2(Mathf.Clamp(localMoveTarget.x,localEntry.x-limitBossAction,localEntry.x + limitBossAction),localMoveTarget.y);
        // Truncates x to three decimals toward zero. For example, 3.14159 gives 3141, which
        // becomes 3.141, and −2.71828 becomes −2.718.
        localMoveTarget.x = (int)(localMoveTarget.x * 1000)/1000f;
        // Rotation zero makes −transform.right point toward −x, so the boss faces left. A 180°
        // turn on y faces it right. Equal x keeps the current facing.
        if (transform.position.x>localMoveTarget.x)
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else if (transform.position.x<localMoveTarget.x)
        {
            transform.localEulerAngles = new Vector3(0,180,0);
        }
        localTarget = localMoveTarget;
        ChangeBossState(BossState.Move);
        animator.SetBool("isMove", true);
    }

    void BossAttackNear()
    {
        // Melee only sets the animation. EventAnimationAttackNearDamage applies the hit, and
        // EventAnimationEndAttackNear returns the boss to Idle.
        ChangeBossState(BossState.Attack);
        animator.SetFloat("Attack", 1);
    }

    void EventAnimationAttackNearDamage()
    {
        if (bossState!=BossState.Die && bossState!=BossState.Hide)
        {
            // Hits every player collider on the forward ray, but damages only the character part.
            // The knockback points from the boss toward the player with a force of 200.
            foreach (var item in Physics2D.RaycastAll(tfPointCheckForward.position,-transform.right,distanceMinCheckPlayer,Singleton<LayerManager>.instance.iLayerMaskPlayer))
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(item.transform.gameObject) == PlayerManager.BodyParts.Character)
                {
                    item.transform.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageAttackHand, Singleton<PlayerManager>.instance.tfPlayer.position.x>transform.position.x?Vector2.right:Vector2.left,200);
                }
            }

            // The melee sound plays whether or not anything was hit.
            Singleton<SoundManager>.instance.PlaySFX(aCAttackNear);
        }
    }

    void EventAnimationEndAttackNear()
    {
        // Clearing the Attack parameter ends the attack clip before the boss returns to Idle.
        animator.SetFloat("Attack", 0);
        ChangeBossState(BossState.Idle);
    }

    void BossAttackRangePlayer()
    {
        // Decides between firing, repositioning and doing nothing, based on the player's offset
        // from the boss.
        Vector2 distancePlayerForward = Singleton<PlayerManager>.instance.tfPlayer.position - transform.position;
        Vector2 distancePlayerForBossEntry = (Vector2) Singleton<PlayerManager>.instance.tfPlayer.position - localEntry;
        float distanceLocalBossForBossEntry = transform.position.x - localEntry.x;

        // Over 2 units away, it fires only when the line to the player is shallower than 45°, the
        // boss is inside its zone and the player is within limitAttackRange. Failing the range
        // check, or having a steep line, makes it walk instead. Failing only the zone check leaves
        // the state unchanged.
        if (Mathf.Abs(distancePlayerForward.x)>2)
        {
            Vector2 localBossMove;
            // |dx| is above 2 here, so the division cannot be by zero.
            if (Mathf.Abs(distancePlayerForward.y)/Mathf.Abs(distancePlayerForward.x)<1)
            {

                if (Mathf.Abs(distanceLocalBossForBossEntry) <limitBossAction)
                {
                    if (Mathf.Abs(distancePlayerForward.x)<limitAttackRange)
                    {
                        BossAttackRange(Singleton<PlayerManager>.instance.tfPlayer.position);
                    }
                    else 
                    {
                        if (distancePlayerForward.x>0)
                        {
                            // Walks a random distance toward the player, from zero up to the
                            // zone's right edge. For example, with limit 5 and the boss 1 right of
                            // entry, the offset is in [0, 4].
                            localBossMove = new Vector2(transform.position.x + Random.Range(0,limitBossAction - distanceLocalBossForBossEntry),transform.position.y);
                        }
                        else 
                        {
                            // Same on the left side. The range upper bound is −1 − 5 = −6 for the
                            // example above, so the offset falls between −6 and 0, and the clamp
                            // keeps it at or above entry − 5.
                            localBossMove = new Vector2(transform.position.x + Random.Range(0,-distanceLocalBossForBossEntry- limitBossAction),transform.position.y);
                        }

                        localBossMove.x = Mathf.Clamp(localBossMove.x,localEntry.x-limitBossAction,localEntry.x+limitBossAction);
                            BossMove(localBossMove);
                    }
                }
            }
            else 
            {
                if (distancePlayerForward.x>0)
                {
                    localBossMove = new Vector2(transform.position.x + Random.Range(0,limitBossAction - distanceLocalBossForBossEntry),transform.position.y);
                }
                else 
                {
                    localBossMove = new Vector2(transform.position.x + Random.Range(0,-distanceLocalBossForBossEntry- limitBossAction),transform.position.y);
                }

                localBossMove.x = Mathf.Clamp(localBossMove.x,localEntry.x-limitBossAction,localEntry.x+limitBossAction);
                    BossMove(localBossMove);
            }
        }
        else if (Mathf.Abs(distancePlayerForward.x)> 0.5f)
        {
            // Between 0.5 and 2 units, it steps to 0.5 short of the player on the boss's side. At
            // 0.5 or less, nothing changes and the boss stays in its current state.
            Vector2 localMove;
            if (distancePlayerForward.x>0)
            {
                localMove = new Vector2(Singleton<PlayerManager>.instance.tfPlayer.position.x - 0.5f,transform.position.y);
            }
            else 
            {
                localMove = new Vector2(Singleton<PlayerManager>.instance.tfPlayer.position.x + 0.5f,transform.position.y);
            }

            localMove.x = Mathf.Clamp(localMove.x,localEntry.x-limitBossAction,localEntry.x+limitBossAction);
            BossMove(localMove);
        }
    }

    void BossAttackRange(Vector2 localTargetBullet)
    {
        // Faces the target using the same rotation rule as BossMove.
        if (transform.position.x>localTargetBullet.x)
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else if (transform.position.x<localTargetBullet.x)
        {
            transform.localEulerAngles = new Vector3(0,180,0);
        }

        // The firing clip calls EventAnimationAttackRange to spawn the bullet and then
        // EventAnimationEndAttackRange to return to Idle.
        ChangeBossState(BossState.Attack);
        localTarget = localTargetBullet;
        animator.SetFloat("Attack", 2);
    }

    void EventAnimationAttackRange()
    {
        if (bossState == BossState.Attack)
        {
            // Spawns the bullet only while still attacking, so a boss that died or disappeared
            // mid-clip does not fire.
            GameObject bullet = Instantiate(objBulletBossLizardman,tfPointAttackBullet.position,Quaternion.identity);

            Vector2 distancePlayer = Singleton<PlayerManager>.instance.tfPlayer.position - transform.position;

            // The bullet aims at the player's position at the moment of firing, not at
            // localTarget.
            bullet.GetComponent<BulletEnemyManager>().AttackBullet(distancePlayer.normalized,Singleton<PlayerManager>.instance.tfPlayer.position,speedBullet,damageBullet,forcePushOutBullet);

            Singleton<SoundManager>.instance.PlaySFX(aCAttackBullet);
        }
    }

    void EventAnimationEndAttackRange()
    {
        // Resets the Attack parameter and returns to Idle, as the melee end event does.
        animator.SetFloat("Attack", 0);
        ChangeBossState(BossState.Idle);
    }

    void BossTeleport(Vector2 localTeleport)
    {
        // Teleporting is tracked as Attack so that the Idle loop stays paused while the hide and
        // show clips play.
        localTeleport = new Vector2(Mathf.Clamp(localTeleport.x,localEntry.x-limitBossAction,localEntry.x + limitBossAction),localTeleport.y);
        if (transform.position.x>localTeleport.x)
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else if (transform.position.x<localTeleport.x)
        {
            transform.localEulerAngles = new Vector3(0,180,0);
        }

        ChangeBossState(BossState.Attack);
        animator.SetBool("isHide", true);
        localTarget = localTeleport;
    }

    void EventAnimationEndBossHide()
    {
        if (bossState == BossState.Attack)
        {
            // Animation event at the end of the hide clip. It jumps to the target x, 0.5 higher
            // than before, and starts the show clip.
            transform.position = new Vector2(localTarget.x,transform.position.y+0.5f);
            animator.SetBool("isHide", false);
        }
    }

    void EventAnimationEndBossShow()
    {
        if (bossState == BossState.Attack)
        {
            ChangeBossState(BossState.Idle);
            // Setting the idle counter one second short of its limit makes the next action come
            // about one second after reappearing.
            timeIdleCurrent = timeIdle-1; 
        }
    }

    void TimeBossAppearUpdate()
    {
        // The stay timer runs only while the boss is Idle, Moving or Attacking.
        if (bossState != BossState.Die 
            && bossState != BossState.Disappear
            && bossState != BossState.Hide
            && bossState != BossState.Appear)
        {
            timeBossAppearCurrent += Time.fixedDeltaTime;

            // An expired stay waits for Idle, so any running action finishes before the boss
            // disappears.
            if (timeBossAppearCurrent > timeBossAppear && bossState == BossState.Idle)
            {
                BossDisappear();
            }
        }
    }

    void CheckPointDamagePlayer()
    {
        if (bossState != BossState.Die && bossState != BossState.Hide)
        {
            // A player touching the head ray, 0.25 upward, takes collision damage with a random
            // upward knockback.
            foreach (var item in Physics2D.RaycastAll(tfPointCheckHead.position, transform.up, 0.25f, Singleton<LayerManager>.instance.iLayerMaskPlayer))
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(item.transform.gameObject) == PlayerManager.BodyParts.Character)
                {
                    item.transform.GetComponent<IObjectDamage>().ObjectDamage(gameObject,damageCollision,new Vector2(Random.Range(-1f,1f),1),200);
                }
            }

            foreach (var item in Physics2D.RaycastAll(tfPointCheckLeg.position,-transform.up,0.25f,Singleton<LayerManager>.instance.iLayerMaskPlayer))
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(item.transform.gameObject) == PlayerManager.BodyParts.Character)
                {
                    // A player under the leg ray, 0.25 downward, is hit with a fixed damage value
                    // and pushed away horizontally.
                    item.transform.GetComponent<IObjectDamage>().ObjectDamage(gameObject,100000,Singleton<PlayerManager>.instance.tfPlayer.position.x>transform.position.x?Vector2.right:Vector2.left,200);
                }
            }
        }
    }

    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if (bossState != BossState.Die && bossState != BossState.Hide)
        {
            // Only objects on the player layer that are classified as spider silk can hurt the
            // boss.
            if (objDamage.layer == Singleton<LayerManager>.instance.iLayerPlayer
            && PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
            {
                // Damage is subtracted before the check, so a hit that takes hP to exactly 0 kills
                // the boss.
                hP -= damage;

                if (hP>0)
                {
                    LossHp();
                }
                else 
                {
                    BossDie();
                    // The Die guard above ignores later hits, so pointReward is added once per
                    // death.
                    Singleton<GameLevelManager>.instance.AddPoint(pointReward);
                }
            }
        }
    }

    public override void LossHp()
    {
        base.LossHp();

        Singleton<SoundManager>.instance.PlaySFX(aCUndergoDamage);
    }

    public override void BossDie()
    {
        ChangeBossState(BossState.Die);
        // Moving to the no-collision layer keeps the player from touching the boss during the
        // death animation.
        gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;
        animator.SetBool("isDie", true);
        // The object is deactivated 5 seconds after death; the death flag is cleared first so that
        // a later reactivation does not start on it.
        StartCoroutine(WaitDestroyGameObj(5));

        Singleton<SoundManager>.instance.PlaySFX(aCDie);
    }

    System.Collections.IEnumerator WaitDestroyGameObj(float time)
    {
        yield return new WaitForSeconds(time);
        animator.SetBool("isDie", false);
        gameObject.SetActive(false);
    }

    protected override void OnDrawGizmos()
    {
        // Draws the forward, head and leg check rays with the same lengths the physics checks use.
        Gizmos.color = Color.red;
        Gizmos.DrawLine(tfPointCheckForward.position, tfPointCheckForward.position -transform.right*distanceMinCheckPlayer);
        Gizmos.DrawLine(tfPointCheckHead.position, tfPointCheckHead.position   + transform.up * 0.25f);
        Gizmos.DrawLine(tfPointCheckLeg.position,tfPointCheckLeg.position - transform.up * 0.25f);
    }
}
