/*
 * Runs a boss that appears at a given point, roams a band around it, and on a timer picks between
 * walking, a close bite, a bullet and a silk pull based on where the player is. CheckPointMapBoss
 * calls BossAppear. While the game is Playing, FixedUpdate then runs AIBoss, the stay timer and
 * the head and leg contact checks on each physics step. Attacks set the Animator "Attack" float,
 * and handler methods end them by returning to Idle; the silk attack ends instead when
 * SilkSpriderBossVenom calls StopAttackSilkDragDrop. Only silk hits lower hP, and at zero the boss
 * dies, pays its reward and is hidden five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossVenom : BossManager
{
    [Header("Property")]
    [SerializeField] private float hP;
    /// <summary>
    /// Seconds the boss may stay out after appearing. TimeBossAppearUpdate counts them, but the
    /// boss leaves only from Idle.
    /// </summary>
    [SerializeField] private float timeBossAppear;

    [SerializeField] private float damageCollision = 10;
    /// <summary>
    /// Half width of the band around localEntry where the boss may walk. BossMove clamps targets to
    /// entry x plus or minus this, and AIBoss walks the boss back when it drifts past.
    /// </summary>
    [SerializeField] private float limitActionBoss = 5;
    /// <summary>
    /// Horizontal reach measured from localEntry, not from the boss, within which BossAction
    /// engages the player; beyond it the boss walks home.
    /// </summary>
    [SerializeField] private float limitDetectPlayer = 10;

    [Header("AI Boss")]
    [SerializeField] private Vector2 limitTimeAction = new Vector2(3,4);
    [SerializeField] private float speedMove;
    [SerializeField] private Transform tfPointCheckForward;

    [Header("Attack Near")]
    [SerializeField] private float damageAttackNear = 10;
    /// <summary>
    /// Reach of the forward damage ray for the bite. AIBoss uses a ray 0.1 shorter to start the
    /// bite from a walk.
    /// </summary>
    [SerializeField] private float distanceCheckDamageForward = 0.5f;
    [SerializeField] private float forcePushOutNear = 200;

    [Header("Attack Bullet")]
    [SerializeField] private float speedMoveBullet;
    [SerializeField] private float damageBullet;
    [SerializeField] private float forcePushOutBullet = 200;
    [SerializeField] private GameObject objBullet;
    [SerializeField] private Transform tfPointAttackBullet;


    [Header("Attack Silk Drag Drop")]
    [SerializeField] private float lengthMaxSilk = 10;
    [SerializeField] private float speedMoveSilkDragDrop;
    [SerializeField] private float damageAttackNearSilkDrop = 10;
    [SerializeField] private float forcePlayerUndergodDamageNearSilk = 400;
    [SerializeField] private SilkSpriderBossVenom silkSpriderBossVenom;
    [SerializeField] private Transform tfPointHandSilkDragDrop;

    [Header("Check Point")]
    [SerializeField] private Transform tfPointCheckHead;
    [SerializeField] private Transform tfPointCheckLeg;

    [Header("Sound")]
    [SerializeField] private AudioClip aCAttackBullet;
    [SerializeField] private AudioClip aCAttackNear;
    [SerializeField] private AudioClip aCAttackSilkSpider;
    [SerializeField] private AudioClip aCUndergoDamage;
    [SerializeField] private AudioClip aCDie;

    /// <summary>
    /// Current wait before the next Idle decision, and the time counted toward it.
    /// </summary>
    private float timeWaitAction;
    private float timeWaitActionCurrent;
    /// <summary>
    /// Appear point: the center of the roaming band and the home point for retreats.
    /// </summary>
    private Vector2 localEntry;
    /// <summary>
    /// Shared aim point: the walk destination in Move, and the bullet or silk target during Attack.
    /// </summary>
    private Vector2 localTarget;

    private float timeBossAppearCurrent;
    private Animator animator;
    private Rigidbody2D rig;
    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// Subscribes the finish-game check, then starts the boss hidden and inactive until BossAppear
    /// is called.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;
        ChangeBossState(BossState.Hide);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns true only once the boss has died.
    /// </summary>
    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if(bossState == BossState.Die)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Ignores a change to the current state and any change once the state is Die. Death is
    /// therefore final: even BossAppear cannot move the boss out of Die.
    /// </summary>
    public override void ChangeBossState(BossState _bossState)
    {
        if(bossState!= _bossState && bossState != BossState.Die)
        {
            base.ChangeBossState(_bossState);
        }
    }
    #region Boss Appear and Disappear
    /// <summary>
    /// Resets both timers and places the boss with a Dynamic body. It also aligns localTarget.x to
    /// the appear point so a walk cannot start from an old target. The object is switched off while
    /// it is placed and back on afterwards, and the first wait before acting is drawn here.
    /// </summary>
    public override void BossAppear(Vector2 localAppear)
    {
        gameObject.SetActive(false);
        timeBossAppearCurrent = 0;
        timeWaitActionCurrent = 0;
        localEntry = localAppear;

        transform.position = localAppear;
        localTarget.x = localAppear.x;
        rig.bodyType = RigidbodyType2D.Dynamic;

        gameObject.SetActive(true);

        timeWaitAction = Random.Range(limitTimeAction.x, limitTimeAction.y);
        ChangeBossState(BossState.Appear);
        animator.SetBool("isAppear", true);
    }
    /// <summary>
    /// Ends the appear phase; going Idle lets AIBoss start counting toward the first action.
    /// </summary>
    private void EventAniamtionEndAppear()
    {
        ChangeBossState(BossState.Idle);
    }
    public override void BossDisappear()
    {
        base.BossDisappear();
        animator.SetBool("isAppear", false);
        ChangeBossState(BossState.Disappear);
    }
    /// <summary>
    /// Hides the boss at the end of the disappear phase unless it died in the meantime;
    /// WaitDestroyGameObj hides a dead boss instead.
    /// </summary>
    private void EventAnimationEndDispapear()
    {
        if (bossState != BossState.Die)
        {
            ChangeBossState(BossState.Hide);
            gameObject.SetActive(false);
        }
    }
    #endregion
    /// <summary>
    /// Everything stops unless the game is Playing: no AI, no stay timer and no contact damage.
    /// </summary>
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            AIBoss();
            TimeBossAppearUpdate();
            CheckPointDamagePlayer();
        }
    }
    /// <summary>
    /// In Idle, both the action timer and the drift check run on each step. In Move, the boss
    /// either bites a player found by the forward ray or slides only its x toward localTarget.
    /// </summary>
    private void AIBoss()
    {
        if(bossState == BossState.Idle)
        {
            timeWaitActionCurrent += Time.fixedDeltaTime;
            if (timeWaitActionCurrent > timeWaitAction)
            {
                timeWaitActionCurrent = 0;
                timeWaitAction = Random.Range(limitTimeAction.x, limitTimeAction.y);
                BossAction();
            }
            // Example: entry x 10 and limit 5. At x 15.5 the boss walks to a random x between 15.5
            // and 10, which BossMove then clamps to 5 to 15.
            if(Mathf.Abs(transform.position.x - localEntry.x)> limitActionBoss)
            {
                Vector2 vtMove = new Vector2(Random.Range(transform.position.x, localEntry.x),localEntry.y);
                BossMove(vtMove);
            }
        }
        else if(bossState == BossState.Move)
        {
            // This ray is 0.1 shorter than the one in EventAnimationAttackNearDamage, so the bite
            // starts only with the player already inside its damage reach.
            if(Physics2D.Raycast(tfPointCheckForward.position, -transform.right, distanceCheckDamageForward - 0.1f, Singleton<LayerManager>.instance.iLayerMaskPlayer))
            {
                animator.SetBool("isMove", false);
                ChangeBossState(BossState.Attack);
                BossAttackNear(Singleton<PlayerManager>.instance.tfPlayer.position);
            }
            else
            {
                // MoveTowards returns exactly localTarget.x once within one step, which is what
                // lets the equality test below become true.
                transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, localTarget.x, speedMove * Time.fixedDeltaTime), transform.position.y);
                if(transform.position.x == localTarget.x)
                {
                    animator.SetBool("isMove", false);
                    ChangeBossState(BossState.Idle);
                    // Reaching the target picks the next action at once instead of waiting out the
                    // Idle timer.
                    BossAction();
                }
            }
        }    
    }
    /// <summary>
    /// Chooses the next step from three distances: player from entry for detection, boss from entry
    /// for the leash, and player from boss for the attack choice. Random.Range(0, 100) returns 0 to
    /// 99, so "randomEvent &lt; 30" is a 30% chance.
    /// </summary>
    private void BossAction()
    {
        Vector2 directionVenomWithTarget = Singleton<PlayerManager>.instance.tfPlayer.position - transform.position;
        Vector2 directionBossWithTarget = (Vector2)Singleton<PlayerManager>.instance.tfPlayer.position - localEntry;

        float directionBossWithLocalEntry = transform.position.x - localEntry.x;

        if (Mathf.Abs(directionBossWithTarget.x) < limitDetectPlayer)
        {
            if (Mathf.Abs(directionBossWithLocalEntry) < limitActionBoss)
            {
                // Within 1 unit the choice is a coin flip between stepping toward the player and
                // biting.
                if (Mathf.Abs(directionVenomWithTarget.x) <= 1)
                {
                    if(Random.Range(0,100) < 50)
                    {
                        Vector2 vtMove = new Vector2(Random.Range(transform.position.x, Singleton<PlayerManager>.instance.tfPlayer.position.x), Singleton<PlayerManager>.instance.tfPlayer.position.y);
                        BossMove(vtMove);
                    }
                    else
                    {
                        BossAttackNear(Singleton<PlayerManager>.instance.tfPlayer.position);
                    }    
                }
                else if (Mathf.Abs(directionVenomWithTarget.x) <= 3)
                {
                    // Between 1 and 3 units the odds are 30% walk, 35% bullet and 35% silk.
                    int randomEvent = Random.Range(0, 100);
                    if(randomEvent < 30)
                    {
                        Vector2 vtMove = new Vector2(Random.Range(transform.position.x, Singleton<PlayerManager>.instance.tfPlayer.position.x), Singleton<PlayerManager>.instance.tfPlayer.position.y);
                        BossMove(vtMove);
                    }    
                    else if(randomEvent < 65)
                    {
                        // Ranged attacks need a flat line, with |dy|/|dx| under 0.5. Example: dx
                        // 2.5 and dy 1 gives 0.4, so it fires; dy 1.5 gives 0.6, so it walks
                        // toward the player instead. Here |dx| is over 1, so there is no division
                        // by zero.
                        if(Mathf.Abs(directionVenomWithTarget.y)/Mathf.Abs(directionVenomWithTarget.x) < 0.5f)
                        {
                            BossAttackBullet(Singleton<PlayerManager>.instance.tfPlayer.position);
                        }
                        else
                        {
                            Vector2 vtMove = new Vector2(Random.Range(transform.position.x, Singleton<PlayerManager>.instance.tfPlayer.position.x), Singleton<PlayerManager>.instance.tfPlayer.position.y);
                            BossMove(vtMove);
                        }    
                            
                    }    
                    else
                    {
                        if (Mathf.Abs(directionVenomWithTarget.y) / Mathf.Abs(directionVenomWithTarget.x) < 0.5f)
                        {
                            BossAtackSilkDragDrop(Singleton<PlayerManager>.instance.tfPlayer.position);
                        }
                        else
                        {
                            Vector2 vtMove = new Vector2(Random.Range(transform.position.x, Singleton<PlayerManager>.instance.tfPlayer.position.x), Singleton<PlayerManager>.instance.tfPlayer.position.y);
                            BossMove(vtMove);
                        }    
                            
                    }    
                }
                else
                {
                    // Beyond 3 units the odds are 20% walk, 40% bullet and 40% silk, with the same
                    // slope rule for ranged attacks.
                    int randomEvent = Random.Range(0, 100);
                    if (randomEvent < 20)
                    {
                        Vector2 vtMove = new Vector2(Random.Range(transform.position.x, Singleton<PlayerManager>.instance.tfPlayer.position.x), Singleton<PlayerManager>.instance.tfPlayer.position.y);
                        BossMove(vtMove);
                    }
                    else if (randomEvent < 60)
                    {
                        if (Mathf.Abs(directionVenomWithTarget.y) / Mathf.Abs(directionVenomWithTarget.x) < 0.5f)
                        {
                            BossAttackBullet(Singleton<PlayerManager>.instance.tfPlayer.position);
                        }
                        else
                        {
                            Vector2 vtMove = new Vector2(Random.Range(transform.position.x, Singleton<PlayerManager>.instance.tfPlayer.position.x), Singleton<PlayerManager>.instance.tfPlayer.position.y);
                            BossMove(vtMove);
                        }    
                    }
                    else
                    {
                        if (Mathf.Abs(directionVenomWithTarget.y) / Mathf.Abs(directionVenomWithTarget.x) < 0.5f)
                        {
                            BossAtackSilkDragDrop(Singleton<PlayerManager>.instance.tfPlayer.position);
                        }    
                        else
                        {
                            Vector2 vtMove = new Vector2(Random.Range(transform.position.x, Singleton<PlayerManager>.instance.tfPlayer.position.x), Singleton<PlayerManager>.instance.tfPlayer.position.y);
                            BossMove(vtMove);
                        }    
                            
                    }    
                }    
            }
            else
            {
                // The boss is outside its band, so it walks to a random x between its position and
                // the entry.
                Vector2 vtMove = new Vector2(Random.Range(transform.position.x, localEntry.x), localEntry.y);
                BossMove(vtMove);
            }    

        }
        else
        {
            // The player is out of the detection reach, so the boss walks home.
            BossMove(localEntry);
        }    
    }    
    /// <summary>
    /// Turns the boss along x only. At zero rotation the forward checks, which cast along
    /// -transform.right, point to world left; the 180 degree turn points them right. A target at
    /// the same x counts as left.
    /// </summary>
    private void DirectionLook(Vector2 localTarget)
    {
        if (localTarget.x <= transform.position.x)
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            transform.localEulerAngles = new Vector3(0,180,0);
        }    
    }
    private void BossMove(Vector2 localMoveTarget)
    {
        DirectionLook(localMoveTarget);
        // Example: entry x 10 and limit 5 turn a target x of 17.2 into 15.
        localMoveTarget = new Vector2(Mathf.Clamp(localMoveTarget.x,localEntry.x - limitActionBoss, localEntry.x + limitActionBoss), localMoveTarget.y);
        // Truncates x to three decimals: 12.34567 becomes 12345/1000 = 12.345. The int cast
        // truncates toward zero, so -2.7189 becomes -2.718.
        localMoveTarget.x = (int)(localMoveTarget.x* 1000)/1000f;
        // A move to where the boss already stands is none: it stays Idle, so its time can run out.
        if (localMoveTarget.x == transform.position.x)
            return;

        this.localTarget = localMoveTarget;
        ChangeBossState(BossState.Move);
        animator.SetBool("isMove", true);
    }    
    /// <summary>
    /// Starts the bite windup; EventAnimationAttackNearDamage applies the damage. The Attack float
    /// picks the attack: 1 for the bite, 2 for the bullet and 3 for the silk.
    /// </summary>
    private void BossAttackNear(Vector2 localTargetAttack)
    {
        DirectionLook(localTargetAttack);
        ChangeBossState(BossState.Attack);
        animator.SetFloat("Attack", 1);
    }    
    /// <summary>
    /// Deals damage only while still in Attack. Each player Character part on the forward ray takes
    /// damageAttackNear and is pushed away from the boss along x. The sound plays even on a miss.
    /// </summary>
    private void EventAnimationAttackNearDamage()
    {
        if(bossState == BossState.Attack)
        {
            
            RaycastHit2D[] hit2D = Physics2D.RaycastAll(tfPointCheckForward.position, -transform.right, distanceCheckDamageForward, Singleton<LayerManager>.instance.iLayerMaskPlayer);
            for(int i = 0; i < hit2D.Length; i++)
            {
                if(PlayerManager.CheckBodyPartPlayerCollision(hit2D[i].transform.gameObject) == PlayerManager.BodyParts.Character)
                {
                    hit2D[i].transform.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageAttackNear, Singleton<PlayerManager>.instance.tfPlayer.position.x > transform.position.x? Vector2.right : Vector2.left, forcePushOutNear);


                }    
            }    
            Singleton<SoundManager>.instance.PlaySFX(aCAttackNear);

        }    
    }    
    /// <summary>
    /// Ends the bite: the boss goes back to Idle and the Attack float is cleared to 0.
    /// </summary>
    private void EventAnimationEndAttackNear()
    {
        ChangeBossState(BossState.Idle);
        animator.SetFloat("Attack", 0);
    }    

    /// <summary>
    /// Stores the player position at decision time as the aim point. The bullet later flies at this
    /// stored point, not at where the player is when it spawns.
    /// </summary>
    private void BossAttackBullet(Vector2 localTargetAttack)
    {
        DirectionLook(localTargetAttack);
        localTarget = localTargetAttack;

        ChangeBossState(BossState.Attack);
        animator.SetFloat("Attack", 2);
    }   
    /// <summary>
    /// Spawns one bullet at the fire point only if the boss is still in Attack, aimed along the
    /// unit vector from the fire point to localTarget.
    /// </summary>
    private void EventAnimationAttackBullet()
    {
        if(bossState == BossState.Attack)
        {
            GameObject objBullet = Instantiate(this.objBullet, tfPointAttackBullet.position, Quaternion.identity);
            Vector2 directionBullet = localTarget - (Vector2)tfPointAttackBullet.position;
            objBullet.GetComponent<BulletEnemyManager>().AttackBullet(directionBullet.normalized, localTarget, speedMoveBullet, damageBullet, forcePushOutBullet);
            Singleton<SoundManager>.instance.PlaySFX(aCAttackBullet);
        }    
    }    
    private void EventAnimationEndAttackBullet()
    {
        ChangeBossState(BossState.Idle);
        animator.SetFloat("Attack", 0);
    }  

    /// <summary>
    /// Unlike the other attacks, the silk launches at once, not from an animation handler. The boss
    /// stays in Attack until the silk calls StopAttackSilkDragDrop.
    /// </summary>
    private void BossAtackSilkDragDrop(Vector2 localTargetAttack)
    {
        DirectionLook(localTargetAttack);
        localTarget = localTargetAttack;
        ChangeBossState(BossState.Attack);
        animator.SetFloat("Attack", 3);

        StartAttackSilkDragDrop();
    }   

    private void StartAttackSilkDragDrop()
    {
        silkSpriderBossVenom.ShootSpiderSilk(lengthMaxSilk, speedMoveSilkDragDrop, damageAttackNearSilkDrop, forcePlayerUndergodDamageNearSilk, localTarget, tfPointHandSilkDragDrop);
        Singleton<SoundManager>.instance.PlaySFX(aCAttackSilkSpider);
    }    
    /// <summary>
    /// The silk calls this when it ends; it returns the boss to Idle and clears the Attack float.
    /// </summary>
    public void StopAttackSilkDragDrop()
    {
        ChangeBossState(BossState.Idle);
        animator.SetFloat("Attack", 0);
    }    
    #region Time Boss Appear
    /// <summary>
    /// Stay time runs in Idle, Move, Jump, Attack and Effect, but the boss leaves only from Idle.
    /// Example: with timeBossAppear 20, if 20 s pass during an attack, the boss finishes the attack
    /// and disappears on the first Idle step after it.
    /// </summary>
    private void TimeBossAppearUpdate()
    {
        if (bossState != BossState.Die && bossState != BossState.Disappear && bossState != BossState.Hide && bossState != BossState.Appear)
        {
            timeBossAppearCurrent += Time.fixedDeltaTime;
            if(timeBossAppearCurrent > timeBossAppear && bossState == BossState.Idle)
            {
                BossDisappear();
            }    
        }    
       
    }    
    #endregion

    #region BossDamagePlayer
    /// <summary>
    /// Applies contact damage on each step through 0.25-unit rays, up from the head point and down
    /// from the leg point. A player on the head takes damageCollision and a force-200 push that is
    /// upward and randomly sideways.
    /// </summary>
    private void CheckPointDamagePlayer()
    {
        if (bossState != BossState.Die && bossState != BossState.Hide)
        {
            RaycastHit2D[] hitsHead = Physics2D.RaycastAll(tfPointCheckHead.position, transform.up, 0.25f, Singleton<LayerManager>.instance.iLayerMaskPlayer);
            for(int i = 0; i < hitsHead.Length; i++)
            {
                if(PlayerManager.CheckBodyPartPlayerCollision(hitsHead[i].transform.gameObject) == PlayerManager.BodyParts.Character)
                {
                    hitsHead[i].transform.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageCollision, new Vector2(Random.Range(-1f, 1f), 1), 200);
                }    
            }    

            // A player under the legs takes damage of 100000, pushed away from the boss along x.
            RaycastHit2D[] hitsLeg = Physics2D.RaycastAll(tfPointCheckLeg.position, -transform.up, 0.25f, Singleton<LayerManager>.instance.iLayerMaskPlayer);
            for (int i = 0; i < hitsLeg.Length; i++)
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(hitsLeg[i].transform.gameObject) == PlayerManager.BodyParts.Character)
                {
                    hitsLeg[i].transform.GetComponent<IObjectDamage>().ObjectDamage(gameObject, 100000, Singleton<PlayerManager>.instance.tfPlayer.position.x > transform.position.x ? Vector2.right : Vector2.left , 200);
                }
            }

        }
    }    
    #endregion
    /// <summary>
    /// Counts only hits from objects on the player layer whose body part is SpriderSilk, and none
    /// while the state is Hide or Die. Example: hP 30 and three hits of 10 leave 20, then 10, then
    /// 0, which kills. BossDie sets Die first, so later hits are ignored and the reward is added
    /// once.
    /// </summary>
    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if (bossState != BossState.Die && bossState != BossState.Hide)
        {
            if (objDamage.layer == Singleton<LayerManager>.instance.iLayerPlayer)
            {
                if(PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
                {
                    hP -= damage;
                    if(hP > 0)
                    {
                        LossHp();
                    }    
                    else
                    {
                        BossDie();
                        Singleton<GameLevelManager>.instance.AddPoint(pointReward);
                    }    
                }    
            }    
        }    
    }
    public override void LossHp()
    {
        base.LossHp();
        Singleton<SoundManager>.instance.PlaySFX(aCUndergoDamage);
    }
    /// <summary>
    /// Locks the state at Die and moves the boss to a layer the player does not collide with. The
    /// object is then switched off after 5 seconds.
    /// </summary>
    public override void BossDie()
    {
        ChangeBossState(BossState.Die);
        gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;
        animator.SetBool("isDie", true);
        StartCoroutine(WaitDestroyGameObj(5));
        Singleton<SoundManager>.instance.PlaySFX(aCDie);
    }    
    /// <summary>
    /// Clears isDie before hiding the object.
    /// </summary>
    private IEnumerator WaitDestroyGameObj(float time)
    {
        yield return new WaitForSeconds(time);
        animator.SetBool("isDie", false);
        gameObject.SetActive(false);
    }    
    /// <summary>
    /// Draws red lines from the three check points at their check lengths, for placing them in the
    /// editor.
    /// </summary>
    protected override void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(tfPointCheckForward.position, tfPointCheckForward.position + transform.right * distanceCheckDamageForward);
        Gizmos.DrawLine(tfPointCheckHead.position, tfPointCheckHead.position + transform.up * 0.25f);
        Gizmos.DrawLine(tfPointCheckLeg.position, tfPointCheckLeg.position - transform.up * 0.25f);
    }    
}
