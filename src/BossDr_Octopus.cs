/*
 * A boss that stays hidden and inactive until BossDr_OctopusAppear places it. It then plays an
 * appear animation, idles, attacks on a random timer, and leaves after idling for timeAppear
 * seconds. Animation events drive most state changes: the end of the appear clip enables the
 * collider and sets Idle, both attack clips return it to Idle, and the disappear clip hides it
 * again. Each attack either sends the robot hands through handRobotManager from the stored points,
 * or fires bullets from the two hand points through events in the attack clip. Only damage from
 * the player's silk lowers hP. The boss answers the finish-game check with true while it is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossDr_Octopus : BossManager
{
    [SerializeField]
    private float hP;

    [SerializeField]
    private float damageCollision;

    [SerializeField]
    private float timeAppear;

    [Header("Hand Boss")]
    [SerializeField]
    private GameObject objBulletDr_Octopus;

    [SerializeField]
    private float damageBulletDr_Octopus = 10;

    [SerializeField]
    private float speedMovebulletDr_Octopus = 1;

    [SerializeField]
    private float timeAttackBulletDr_Octopus = 4;

    [SerializeField]
    private Transform tfPointHandRight;

    [SerializeField]
    private Transform tfPointHandLeft;

    [Header("Hand Robot")]
    [SerializeField]
    private int numberAttackHandRobot;

    [SerializeField]
    private float damageHandRobot = 10;

    [SerializeField]
    private float speedMoveHandRobot = 1;

    [SerializeField]
    private float timeAttackHandRobot = 4;

    [Space]
    [SerializeField]
    private BossDr_OctopusHandRobotManager handRobotManager;

    [SerializeField]
    private Vector2 limitTimeAttack = new Vector2(4, 5);

    [Header("AI")]
    [SerializeField]
    private Vector2 linitTimeAttack;


    /// <summary>
    /// timeAttack is the idle time before the next attack, re-rolled from limitTimeAttack on each
    /// appear and each attack. timeAttackCurrent counts up toward it.
    /// </summary>
    private float timeAttack;
    private float timeAttackCurrent;

    /// <summary>
    /// timeAppearCurrent counts idle time toward timeAppear and is reset only when the boss
    /// appears.
    /// </summary>
    private float timeAppearCurrent;

    private Animator animator;
    private Rigidbody2D rig;
    private CapsuleCollider2D collider;

    /// <summary>
    /// World positions the hand robots start from, supplied by BossDr_OctopusAppear. Its count
    /// decides how many hands attack.
    /// </summary>
    private List<Vector2> listPointAttackHandRobot = new List<Vector2>();

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCAttackHandRobot;

    [SerializeField]
    private AudioClip aCAttackHandBoss;

    [SerializeField]
    private AudioClip aCUndergoDamage;

    [SerializeField]
    private AudioClip aCDie;

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        collider = GetComponent<CapsuleCollider2D>();
    }

    protected override void Start()
    {
        base.Start();
        // Lets the save and checkpoint logic ask whether this boss is finished. The handler
        // returns true only in the Die state.
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;
        // The boss starts in Hide with its collider off and the object inactive.
        // BossDr_OctopusAppear acts only in Hide, so it is what brings the boss into play.
        ChangeBossState(BossState.Hide);
        collider.enabled = false;
        gameObject.SetActive(false);
    }

    #region Control Save Load Data

    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (bossState == BossState.Die)
            return true;
        return false;
    }

    #endregion

    public void BossDr_OctopusAppear(Vector2 localAppear, List<Vector2> listPointHandRobotAttack)
    {
        if (bossState == BossState.Hide)
        {
            // Turning the object off and then on runs its disable and enable cycle even if it was
            // already active, before isAppear is set.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            transform.position = localAppear;

            animator.SetBool("isAppear", true);
            // The body stays kinematic while alive so physics does not push it. ObjectDamage
            // switches it to Dynamic on death so it can be knocked back.
            rig.bodyType = RigidbodyType2D.Kinematic;
            ChangeBossState(BossState.Appear);

            // The caller's list is kept by reference, not copied.
            listPointAttackHandRobot = listPointHandRobotAttack;

            // With limitTimeAttack (4, 5) the float Random.Range picks a value from 4.0 to 5.0, so
            // the first attack comes 4 to 5 seconds after idling starts.
            timeAttack = Random.Range(limitTimeAttack.x, limitTimeAttack.y);
            timeAppearCurrent = 0;
        }
    }

    /// <summary>
    /// This boss appears through BossDr_OctopusAppear, which also needs the hand points. This
    /// override does nothing.
    /// </summary>
    public override void BossAppear(Vector2 local)
    {

    }

    /// <summary>
    /// Animation event at the end of the appear clip. The collider is enabled only here, so the
    /// rising boss can neither be hit nor touch the player.
    /// </summary>
    private void EventAniamtionEndAppear()
    {
        collider.enabled = true;
        ChangeBossState(BossState.Idle);
    }

    /// <summary>
    /// The collider turns off at once. The state stays Disappear until the disappear clip's end
    /// event.
    /// </summary>
    public override void BossDisappear()
    {
        base.BossDisappear();
        animator.SetBool("isAppear", false);
        collider.enabled = false;
        ChangeBossState(BossState.Disappear);
    }

    /// <summary>
    /// If the boss died during the disappear clip, it is not hidden here. The death coroutine
    /// deactivates it instead.
    /// </summary>
    private void EventAnimationEndDispapear()
    {
        if (bossState != BossState.Die)
        {
            ChangeBossState(BossState.Hide);
            gameObject.SetActive(false);
        }
            
    }

    #region Control Boss Hand Robot

    /// <summary>
    /// Both timers advance only while the game is Playing, so a pause freezes them. AIBoss runs
    /// first, so a boss that has just attacked is no longer Idle, and the leave timer does not grow
    /// in that step.
    /// </summary>
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            AIBoss();
            if(bossState == BossState.Idle)
            {
                // Attacks do not reset this timer, so idle time adds up across attacks. Example:
                // with timeAppear 20 and attacks every 4 to 5 seconds, the boss leaves after 20
                // seconds of idling in total.
                timeAppearCurrent += Time.fixedDeltaTime;
                if (timeAppearCurrent > timeAppear)
                    BossDisappear();
            }
        }
    }

    private void AIBoss()
    {
        if(bossState == BossState.Idle)
        {
            timeAttackCurrent += Time.fixedDeltaTime;
            // The counter grows only while Idle and resets after each attack, so time spent in
            // Attack does not count toward the next attack.
            if(timeAttackCurrent > timeAttack)
            {
                BossAttack();
                timeAttackCurrent = 0;
            }
        }
        else if(bossState == BossState.Attack)
        {

        }
    }

    public override void BossAttack()
    {
        timeAttack = Random.Range(limitTimeAttack.x, limitTimeAttack.y);
        ChangeBossState(BossState.Attack);

        // The int Random.Range excludes its upper bound, so (1, 3) returns 1 or 2 with equal odds.
        // The two cases cover every outcome.
        switch (Random.Range(1,3))
        {
            case 1:
                BossAttackHandRobot();
                break;
            case 2:
                BossAttackHandDr_Octopus();
                break;
        }

    }

    #endregion

    #region Boss Attack
    #region Boss Attack Hand Robot 
    private void BossAttackHandRobot()
    {
        // The Attack float is 2 for this attack and 1 for the bullet attack. Both end events set
        // it back to 0.
        animator.SetFloat("Attack", 2);
        // The player's position is read once here, so every hand aims at where the player stood
        // when the attack began.
        handRobotManager.StartHandRobotAttack(speedMoveHandRobot, 
                                                damageHandRobot,
                                                numberAttackHandRobot,
                                                Singleton<PlayerManager>.instance.tfPlayer.position,
                                                listPointAttackHandRobot);
        Singleton<SoundManager>.instance.PlaySFX(aCAttackHandRobot);
    }

    private void EventAnimationEndAttackHandRobot()
    {
        animator.SetFloat("Attack", 0);
        if (bossState != BossState.Die)
            ChangeBossState(BossState.Idle);
    }
    #endregion

    #region Boss Attack Hand Dr_Octopus
    private void BossAttackHandDr_Octopus()
    {
        animator.SetFloat("Attack", 1);
    }

    /// <summary>
    /// Animation event that spawns a new bullet at the right hand point. The int Random.Range(-2,
    /// 2) gives whole-number offsets from -2 to 1 on each axis around the player.
    /// </summary>
    private void EventAniamtionAttackHandRightBoss()
    {
        GameObject obj = Instantiate(objBulletDr_Octopus, tfPointHandRight.position, Quaternion.identity);
        Vector2 localTarget = new Vector2(Singleton<PlayerManager>.instance.tfPlayer.position.x + Random.Range(-2, 2), Singleton<PlayerManager>.instance.tfPlayer.position.y + Random.Range(-2, 2));
        obj.GetComponent<BulletBossDr_Octopus>().BulletPlayAttack(localTarget, speedMovebulletDr_Octopus, damageBulletDr_Octopus);
        Singleton<SoundManager>.instance.PlaySFX(aCAttackHandBoss);
    }
    /// <summary>
    /// Same as the right hand event, but the bullet spawns from the left hand point.
    /// </summary>
    private void EventAniamtionAttackHandLefttBoss()
    {
        GameObject obj =  Instantiate(objBulletDr_Octopus, tfPointHandLeft.position, Quaternion.identity);
        Vector2 localTarget = new Vector2(Singleton<PlayerManager>.instance.tfPlayer.position.x + Random.Range(-2, 2), Singleton<PlayerManager>.instance.tfPlayer.position.y + Random.Range(-2, 2));
        obj.GetComponent<BulletBossDr_Octopus>().BulletPlayAttack(localTarget, speedMovebulletDr_Octopus, damageBulletDr_Octopus);
        Singleton<SoundManager>.instance.PlaySFX(aCAttackHandBoss);
    }

    private void EventAnimationEndAttackHandDr_Octopus()
    {
        animator.SetFloat("Attack", 0);
        if (bossState != BossState.Die)
            ChangeBossState(BossState.Idle);
    }

    #endregion

    /// <summary>
    /// Each hand robot calls this when it stops. The guards keep Die and Hide unchanged. Because of
    /// the same-state check, once the first of several hands sets Idle, the calls from the others
    /// do nothing.
    /// </summary>
    public void ChangeStateAtEndBossAttack(BossState bossStateNew)
    {
        if (bossState != BossState.Die && bossState != BossState.Hide && bossState != bossStateNew)
            ChangeBossState(bossStateNew);
    }
    #endregion

    #region Boss Collision
    /// <summary>
    /// Damage counts only from the player's SpriderSilk body part, and only while the boss is
    /// neither dead nor hidden. Every other source is ignored.
    /// </summary>
    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if (bossState != BossState.Die && bossState != BossState.Hide)
        {
            if (objDamage.layer == Singleton<LayerManager>.instance.iLayerPlayer &&
                PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
            {
                hP -= damage;
                if (hP > 0)
                {
                    LossHp();
                }
                else
                {
                    BossDie();

                    // The reward is added once, because the Die state blocks every later hit.
                    Singleton<GameLevelManager>.instance.AddPoint(pointReward);

                    rig.bodyType = RigidbodyType2D.Dynamic;
                    // Mathf.Sign gives ±1, and gives 1 for zero. Example: directionAttack.x of
                    // -0.2 sets the velocity to (-3, 0).
                    rig.velocity = new Vector2(Mathf.Sign(directionAttack.x), 0) * 3f;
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
        // Moving to the no-collision-player layer keeps the dying body from colliding with the
        // player.
        gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;
        animator.SetBool("isDie", true);

        // After 5 seconds the coroutine clears isDie and deactivates the object. The state stays
        // Die, and BossDr_OctopusAppear requires Hide, so the boss never reappears.
        StartCoroutine(WaitDestroyGameObj(5f));
        Singleton<SoundManager>.instance.PlaySFX(aCDie);
    }

    private IEnumerator WaitDestroyGameObj(float time)
    {
        yield return new WaitForSeconds(time);
        animator.SetBool("isDie", false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Touching the player's Character body part deals damageCollision. The push goes left or
    /// right, away from the boss, with a force of 200.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, 
                                                                            damageCollision, 
                                                                            Singleton<PlayerManager>.instance.tfPlayer.position.x > transform.position.x ? Vector2.right : Vector2.left, 
                                                                            200);
        }
    }
    #endregion
}
