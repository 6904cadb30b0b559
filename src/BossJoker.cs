using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Boss that slides into position, then in Idle either runs queued actions or picks a random action
/// every 2 to 4 s, staying within limitActionBoss of its entry point.
/// </summary>
public class BossJoker : BossManager
{
    #region Property
    [Header("Property")]
    [SerializeField]
    private float hP = 100;                                                         //lượng máu của boss

    [SerializeField]
    private float speedMove = 0;                                                    //tốc độ di chuyển của boss

    #endregion


    #region Bullet
    [Header("Bullet")]
    [SerializeField]
    private float damageBullet = 0;                                                 //dame cua bullet

    [SerializeField]
    private float speedBullet = 0;                                                  //toc do bullet

    [SerializeField]
    private float forcePushOutBullet = 0;                                           //sức bắn bay player khi @đập

    [SerializeField]
    private Transform pointAttackBullet;                                            //vị trí spawn ra bullet

    [SerializeField]
    private GameObject objBullet;                                                   //bullet
    #endregion


    #region Boom
    [Header("Boom")]
    [SerializeField]
    private float damageBoom = 0;                                                  //dame cua boom

    [SerializeField]
    private float rangeDamageBoom;                                                 //phạm vi gây sát thương của boom

    [SerializeField]
    private float forcePushOutBoom = 0;                                           //sức đẩy

    [SerializeField]
    private Transform pointAttackBoom;                                            //vị trí spawn ra boom

    [SerializeField]
    private GameObject objBoom;                                                   //boom
    #endregion


    #region Box


    [Header("Box")]

    [SerializeField]
    private float damageBox = 0;                                                  //dame cua hộp thư

    [SerializeField]
    private float rangeAttackBox = 0;                                             //boss đặt x vị trí sẽ bắn hộp thư 

    [SerializeField]
    private float forcePushOutBox = 0;                                           //sức đẩy

    [SerializeField]
    private Transform pointAttackBox;                                            //vị trí spawn ra hộp thư

    [SerializeField]
    private GameObject objBox;                                                   //hộp thư
    #endregion



    #region Sound
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCAttackBullet;                                           //am thanh bullet

    [SerializeField]
    private AudioClip aCAttackBoom;                                             //am thanh boom

    [SerializeField]
    private AudioClip aCAttackBox;                                              //am thanh hop thư


    [SerializeField]
    private AudioClip aCUndergoDamage;                                          //am thanh bị đánh

    [SerializeField]
    private AudioClip aCDie;                                                    //am thanh chet
    #endregion

    //khi ở trạng thái idle, boss sẽ getaction từ queue này còn khi move hoặc attack boss sẽ nhận location của merssage từ BossAction
    private float timeWaitAction;                                               //thời gian chờ trước khi thực hiện hành động mới

    private float timeWaitActionCurrent;                                        //bộ đếm time chờ



    private Vector2 localTarget;

    private Vector2 localEntry;                                                 //vị trí boss xuất hiện

    [SerializeField]
    private float timeBossAppear = 10;                                          //thời gian boss xuất hiện

    private float timeBossAppearCurrent;                                        //bộ đếm thời gian boss xuất hiện hiện tại

    private float timeMoveCurrent;                                              //thời gian boss có thể di chuyển

    private float speeMoveCurrent;

    /// <summary>
    /// Actions stored with their target positions and run one per Idle FixedUpdate, in the order
    /// they were added.
    /// </summary>
    private QueueWaitAction queueAction;

    private Animator animator;

    private Collider2D collider;

    private Rigidbody2D rig;


    #region Properity Base AI
    [Header("Appear")]
    [SerializeField]
    private float speedMoveAppear = 5;                          //tốc độ boss ban đầu sẽ di chuyển tới vị trí boss

    [Header("AI")]
    [SerializeField]
    private Vector2 limitTimeAction = new Vector2(2, 4);        //thời gian giãn cách cho 2 lần thực hiện hành động ngẫu nhiên

    [SerializeField]
    private float limitActionBoss = 5;                          //giới hạn di chuyển của boss

    [SerializeField]
    private float limitDetectPlayer = 15;                       //giới hạn phạt hiện player 
    #endregion

    #region Override Cac Ham Chinh
    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        collider = GetComponent<Collider2D>();

    }
    //hàm này được gọi trc khi gọi hàm start

    protected override void Start()
    {
        base.Start();
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;

        ChangeBossState(BossState.Hide);

        // Move speed is copied here because ObjectDamage doubles this copy, not speedMove, when Hp
        // falls below 50.
        speeMoveCurrent = speedMove;

        this.gameObject.SetActive(false);
    }

    //hàm này được gọi trc khi gọi hàm update
    #endregion

    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (bossState == BossState.Die)
        {
            return true;
        }

        return false;
    }
    //bool này return true cho điểm lưu quan khi boss chết

    #region ChangeBossState
    public override void ChangeBossState(BossState _bossState)
    {
        // Same-state changes are ignored, and once Die is set no later change is accepted,
        // including from animation events.
        if (bossState != _bossState && bossState != BossState.Die)
        {
            base.ChangeBossState(_bossState);
        }
    }
    //ham change boss state này sẽ không chấp nhận thay đổi khi boss chuyển sang trạng thái BossDie
    #endregion

    #region BossApear (), BossHide ()
    public void BossAppear(Vector2 localAppear, Vector2 localEntry)
    {
        // Deactivating before moving means the object is re-enabled already at the appear point,
        // with its Animator restarted.
        this.gameObject.SetActive(false);

        transform.position = localAppear;

        // Appear movement heads for localEntry. Gravity is off and the collider stays disabled
        // until EndBossAppear.
        localTarget = localEntry;

        this.localEntry = localEntry;

        rig.bodyType = RigidbodyType2D.Dynamic;

        rig.gravityScale = 0;

        collider.enabled = false;

        this.gameObject.SetActive(true);

        timeWaitAction = Random.Range(limitTimeAction.x, limitTimeAction.y);

        timeWaitActionCurrent = 0;

        timeBossAppearCurrent = 0;

        timeMoveCurrent = 0;

        // The queue is created once, then cleared on each appearance so actions from the previous
        // appearance don't run.
        if (queueAction == null)
        {
            queueAction = new QueueWaitAction();
        }
        else
        {
            queueAction.Clear();
        }
        //queue nhan action

        queueAction.SetAction(BossMove, localEntry - new Vector2(limitActionBoss, 0));


        ChangeBossState(BossState.Appear);
    }


    //sau khi di chuyển boss sẽ bắt đầu vào game
    private void EndBossAppear()
    {
        // The boss only becomes hittable here, once it has arrived or the 5 s timeout has passed.
        collider.enabled = true;

        ChangeBossState(BossState.Idle);

        animator.SetBool("isAppear", true);
    }


    public override void BossDisappear()
    {
        base.BossDisappear();

        animator.SetBool("isAppear", false);

        ChangeBossState(BossState.Disappear);
    }


    //sau khi biến mất boss se xuat hien trrrllaii sau mot khoang thoi gian 
    private void EventAnimationEndDispapear()
    {
        if (bossState != BossState.Die)
        {
            ChangeBossState(BossState.Hide);

            this.gameObject.SetActive(false);
        }
    }
    #endregion



    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            // The order matters: Appear movement can switch to Idle before BossAI and the timer
            // run in the same step.
            BossAppearMove();

            BossAI();

            TimeBossAppearUpdate();
        }
    }


    private void BossAppearMove()
    {
        if (bossState == BossState.Appear)
        {
            transform.position = Vector2.MoveTowards(transform.position, localTarget, speedMoveAppear * Time.fixedDeltaTime);

            // Only y is compared. MoveTowards lands exactly on the target, so this equality is
            // reached, and the 5 s timeout below covers getting stuck.
            if (transform.position.y == localTarget.y)
            {
                EndBossAppear();
            }
            //khi vi tri boss bang vi tri khi ket thuc xuat hien boss se bắt đầu bắt dầu hành động

            timeMoveCurrent += Time.fixedDeltaTime;

            if (timeMoveCurrent > 5)
            {
                timeMoveCurrent = 0;

                EndBossAppear();
            }
        }
    }

    private void TimeBossAppearUpdate()
    {
        if (bossState != BossState.Die && bossState != BossState.Disappear)
        {
            // The visible-time counter runs only in Idle, Move and Attack.
            if (bossState == BossState.Hide || bossState == BossState.Appear)
            {

            }
            else
            {
                timeBossAppearCurrent += Time.fixedDeltaTime;

                if (timeBossAppearCurrent > timeBossAppear)
                {
                    // Once time is up the boss leaves only from Idle, so a move or attack in
                    // progress finishes first.
                    if (bossState == BossState.Idle)
                    {
                        BossDisappear();
                    }
                }
            }
        }
    }//khi thời gian cho phép boss xuất hiện kết thúc



    //ai của boss
    private void BossAI()
    {
        if (bossState == BossState.Idle)
        {
            // Queued actions run before any new random choice, and the wait timer is reset for
            // each one.
            if (queueAction.Count() != 0)
            {
                queueAction.GetAction();

                timeWaitActionCurrent = 0;
            }
            //tat ca nhung ham trong queueAction sẽ thưc hien 1 lan theo dung thu tu truoc sau
            //nhung ham ma khta ra sang da1p ung dieukien doi 1 loat hanh dong ben ngoai se thay doi trang thai
            //nhung trang thai nay se nhu queue vay lam thay doi ga1i tri local cua bos

            else
            {
                timeWaitActionCurrent += Time.fixedDeltaTime;

                if (timeWaitActionCurrent > timeWaitAction)
                {
                    timeWaitActionCurrent = 0;

                    timeWaitAction = Random.Range(limitTimeAction.x, limitTimeAction.y);

                    BossAction();
                }
            }
        }//trạng thái idle hành động ngẫu nhiên sẽ tiếp tục


        else if (bossState == BossState.Move)//di chuyển về vị trí target
        {
            // Only x moves; the y of the target is ignored while moving.
            transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, localTarget.x, speeMoveCurrent * Time.fixedDeltaTime), transform.position.y);

            // An exact x comparison works because BossMove rounds the target x and MoveTowards
            // lands on it exactly.
            if (transform.position.x == localTarget.x)
            {
                animator.SetBool("isMove", false);
                ChangeBossState(BossState.Idle);

                // On arrival the boss acts straight away, unless an action is queued: Idle then
                // takes that one first.
                timeMoveCurrent = 0;
                if (queueAction.Count() == 0)
                    BossAction();
            }
            //xet 2 truong hop 1 la boss do hayy nhung action da enqueu ở queueaction 
            //xet truc hop 2 la boss do hayy cho ham boss idle 

            timeMoveCurrent += Time.fixedDeltaTime;

            // After 5 s the move is abandoned, in case the target can't be reached, for example
            // when blocked by a collider; as on arrival, a queued action comes first.
            if (timeMoveCurrent > 5)
            {
                timeMoveCurrent = 0;

                animator.SetBool("isMove", false);

                ChangeBossState(BossState.Idle);

                if (queueAction.Count() == 0)
                    BossAction();
            }
        }//trạng thái move di chuyển đến local target
    }

    //boss action
    private void BossAction()
    {
        timeMoveCurrent = 0;

        Vector2 distancePlayerForBossEntry = (Vector2)Singleton<PlayerManager>.instance.tfPlayer.position - localEntry;


        float moveMount = transform.position.x - localEntry.x;


        if (Mathf.Abs(distancePlayerForBossEntry.x) < limitDetectPlayer)
        {
            if (Mathf.Abs(moveMount) < limitActionBoss)
            {
                
                // Buckets out of 0 to 99: <5 chase, <20 move then boom or box, <30 move then
                // bullet or box, <40/<45/<50 move to the player then boom/box/bullet, <55 boom,
                // <60 box, and the remaining 40% fire a bullet.
                int randomEvent = Random.Range(0, 100);  

                if (randomEvent < 5)
                {

                    Vector2 positionChase = new Vector2(Random.Range(transform.position.x, Singleton<PlayerManager>.instance.tfPlayer.position.x), Singleton<PlayerManager>.instance.tfPlayer.position.y);

                    BossMove(positionChase);
                }
               
                else if (randomEvent < 20)
                {

                    Vector2 positionMove = localEntry + new Vector2(Random.Range(-limitActionBoss, limitActionBoss), 0);


                    BossMove(Singleton<PlayerManager>.instance.tfPlayer.position);
                        

                    // These use the absolute value of world x, not distance from the entry point,
                    // so whether anything is queued depends on where the level sits relative to x
                    // = 0.
                    if (Mathf.Abs(transform.position.x) < Mathf.Abs(positionMove.x))
                    {
                        if (Mathf.Abs(positionMove.x) < Mathf.Abs(Singleton<PlayerManager>.instance.tfPlayer.position.x))
                        {
                                   
                                    if (Random.Range(0, 100) < 50)
                                    {
                                        queueAction.SetAction(BossAttackBoom, Singleton<PlayerManager>.instance.tfPlayer.position);

                                        queueAction.SetAction(BossMove, positionMove);
                                    }
                                    
                                    else
                                    {
                                        queueAction.SetAction(BossAttackBox, Singleton<PlayerManager>.instance.tfPlayer.position);

                                        queueAction.SetAction(BossMove, positionMove);
                                    }
    
                        }
                    }
                    if (Mathf.Abs(transform.position.x) > Mathf.Abs(positionMove.x))
                    {
                        if (Mathf.Abs(positionMove.x) > Mathf.Abs(Singleton<PlayerManager>.instance.tfPlayer.position.x))
                        {
                           
                                    if (Random.Range(0, 100) < 50)
                                    {
                                        queueAction.SetAction(BossAttackBoom, Singleton<PlayerManager>.instance.tfPlayer.position);

                                        queueAction.SetAction(BossMove, positionMove);
                                    }
                                    
                                    else
                                    {
                                        queueAction.SetAction(BossAttackBox, Singleton<PlayerManager>.instance.tfPlayer.position);   

                                        queueAction.SetAction(BossMove, positionMove);
                                    }
                     

                        }
                    }          
                }                                            
                    
                else if (randomEvent < 30)
                {
                    Vector2 positionMove = localEntry + new Vector2(Random.Range(-limitActionBoss, limitActionBoss), 0);

                    BossMove(positionMove);

                    if (Random.Range(0, 100) < 50)
                    {
                        queueAction.SetAction(BossAttackBullet, Singleton<PlayerManager>.instance.tfPlayer.position);
                    }

                    else
                    {
                        queueAction.SetAction(BossAttackBox, Singleton<PlayerManager>.instance.tfPlayer.position);
                    }

                    
                }
                else if (randomEvent < 40)
                {
                    BossMove(Singleton<PlayerManager>.instance.tfPlayer.position);
                    queueAction.SetAction(BossAttackBoom, Singleton<PlayerManager>.instance.tfPlayer.position);
                    
                }
                else if (randomEvent < 45)
                {
                    BossMove(Singleton<PlayerManager>.instance.tfPlayer.position);
                    queueAction.SetAction(BossAttackBox, Singleton<PlayerManager>.instance.tfPlayer.position);
                    
                }
                else if (randomEvent < 50)
                {
                    BossMove(Singleton<PlayerManager>.instance.tfPlayer.position);
                    queueAction.SetAction(BossAttackBullet, Singleton<PlayerManager>.instance.tfPlayer.position);
                    
                }
                else if (randomEvent < 55)
                {
                    BossAttackBoom(transform.position);
                }
                else if (randomEvent < 60)
                {
                    BossAttackBox(transform.position);
                }
                else
                {
                    BossAttackBullet(Singleton<PlayerManager>.instance.tfPlayer.position);
                }
                        
            
                
            }
            else
            {
                // The return point is a random x between the current position and the entry point,
                // at the entry point's height.
                Vector2 positionBack = new Vector2(Random.Range(transform.position.x, localEntry.x), localEntry.y);

                BossMove(positionBack);
            }
        }
        else
        {
            BossMove(localEntry);
        }
    }

    #region Move
    /// <summary>
    /// With no arguments, the boss heads to the opposite side of the entry point, one unit higher.
    /// </summary>
    private void BossMove()
    {
        if (transform.position.x > localEntry.x)
        {
            localTarget = localEntry + new Vector2(-limitActionBoss, 1);
        }
        else
        {
            localTarget = localEntry + new Vector2(limitActionBoss, 1);
        }
        BossMove(localTarget);
    }

    private void BossMove(Vector2 localTargetMove)
    {
        // The boss faces the target before it is clamped, so it can face the player while moving
        // to the clamped edge.
        DirectionLook(localTargetMove - (Vector2)transform.position);

        // The target x is kept within entry.x ± limitActionBoss.
        localTargetMove = new Vector2(Mathf.Clamp(localTargetMove.x, localEntry.x - limitActionBoss, localEntry.x + limitActionBoss), localTargetMove.y);

        // x is cut to 3 decimals toward zero, for example 4.56789 becomes 4.567.
        localTargetMove.x = (int)(localTargetMove.x * 1000) / 1000f;
        // A move to where the boss already stands is none: it stays Idle, so its time can run out.
        if (localTargetMove.x == transform.position.x)
            return;
                                      
        localTarget = localTargetMove;

        ChangeBossState(BossState.Move);

        animator.SetBool("isMove", true);
    }
    #endregion

    #region Attack AI


    private void BossAttackBullet(Vector2 localTargetAttack)
    {
        // The bullet is only fired if the target is below the boss. Otherwise nothing happens and
        // the state stays Idle.
        if ((localTargetAttack - (Vector2)transform.position).y < 0)
        {

            DirectionLook(localTargetAttack - (Vector2)transform.position);

            localTarget = localTargetAttack;

            ChangeBossState(BossState.Attack);

            animator.SetFloat("Attack", 1);
        }

    }

    private void EventAnimationAttackBullet()
    {
        if (bossState == BossState.Attack)
        {
            // Random.Range with ints excludes the upper value, so this offset is only -1 or 0.
            Vector2 local = new Vector2(Random.Range(-1, 1), 0);

            // Aim x is clamped to within 5 of the boss, which limits how sideways the bullet can
            // go.
            Vector2 localLaunch = new Vector2(Mathf.Clamp(localTarget.x, transform.position.x - 5, transform.position.x + 5), localTarget.y);

            GameObject objBullets = Instantiate(objBullet, pointAttackBullet.position, Quaternion.identity);

            Vector2 directionMove = localLaunch + local - (Vector2)pointAttackBullet.position;

            objBullets.GetComponent<BulletBossJoker>().AddProperty(damageBullet, speedBullet, directionMove.normalized, forcePushOutBullet);

            Singleton<SoundManager>.instance.PlaySFX(aCAttackBullet);
        }
    }

    /// <summary>
    /// Animation end events return to Idle. ChangeBossState ignores this after death.
    /// </summary>
    private void EventAnimationEndAttackBullet()
    {
        ChangeBossState(BossState.Idle);

        animator.SetFloat("Attack", 0);
    }



    private void BossAttackBoom(Vector2 localAttackBoom)
    {
        // The stored target isn't used by the boom spawn, which always drops at pointAttackBoom.
        localTarget = localAttackBoom;

        ChangeBossState(BossState.Attack);

        animator.SetFloat("Attack", 2);


    }

    private void EventAnimationAttackBoom()
    {
        if (bossState == BossState.Attack)
        {
            GameObject objBooms = Instantiate(objBoom, pointAttackBoom.position, Quaternion.identity);

            objBooms.GetComponent<BoomBossJoker>().AddPropertyBoom(damageBoom, rangeDamageBoom, forcePushOutBoom);

            Singleton<SoundManager>.instance.PlaySFX(aCAttackBoom);
        }
    }

    private void EventAnimationEndAttackBoom()
    {
        ChangeBossState(BossState.Idle);

        animator.SetFloat("Attack", 0);
    }

    private void BossAttackBox(Vector2 localAttackBox)
    {
        localTarget = localAttackBox;

        ChangeBossState(BossState.Attack);

        animator.SetFloat("Attack", 3);
    }

    private void EventAnimationAttackBox()
    {
        if (bossState == BossState.Attack)
        {
            GameObject objBoxs = Instantiate(objBox, pointAttackBox.position, Quaternion.identity);

            objBoxs.GetComponent<BoxBossJoker>().AddPropertyBox(damageBox, rangeAttackBox, forcePushOutBox);

            Singleton<SoundManager>.instance.PlaySFX(aCAttackBox);
        }
    }
    private void EventAnimationEndAttackBox()
    {
        ChangeBossState(BossState.Idle);

        animator.SetFloat("Attack", 0);
    }
    #endregion


    //di chuyển mặt sang player
    private void DirectionLook(Vector2 direction)
    {
        // Rotating 180° around y flips the sprite to face right. For x of 0 or less it faces the
        // default way.
        if (direction.x > 0)
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        } // Hướng scale phải
        else
        {
            transform.localEulerAngles = Vector3.zero;
        }
    }

    #region Object Damage, Lose HP Boss, Boss Die
    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if (bossState != BossState.Die && bossState != BossState.Hide)
        {
            if (objDamage.layer == Singleton<LayerManager>.instance.iLayerPlayer)
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
                {
                    hP -= damage;

                    // Below 50 Hp the boss moves at double speed. This applies again on every
                    // later hit, with the same result.
                    if (hP < 50)
                    {
                        speeMoveCurrent = 2 * speedMove;
                    }

                    // Hp of exactly 0 or below kills the boss. Points are awarded once, because
                    // dead bosses ignore damage.
                    if (hP > 0)
                    {
                        LossHp();

                    }//mau boss bi giam di
                    else
                    {
                        BossDie();

                        Singleton<GameLevelManager>.instance.AddPoint(pointReward);
                    }//boss chet

                }
            }//truong hop sat thuong ay khong hop le
        }
    }
    //ham xac nhan thang added cho boss bi damage boi player


    public override void LossHp()
    {
        base.LossHp();

        Singleton<SoundManager>.instance.PlaySFX(aCUndergoDamage);
    }
    //khi boss bi sat thuong 


    public override void BossDie()
    {
        ChangeBossState(BossState.Die);

        gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;

        animator.SetBool("isDie", true);

        rig.bodyType = RigidbodyType2D.Dynamic;

        // Gravity is turned back on so the corpse falls. The object is turned off 5 s later.
        rig.gravityScale = 1;

        StartCoroutine(WaitDestroyGameObj(5));

        Singleton<SoundManager>.instance.PlaySFX(aCDie);

    }//khi boss chet


    IEnumerator WaitDestroyGameObj(float time)
    {
        yield return new WaitForSeconds(time);

        animator.SetBool("isDie", false);

        this.gameObject.SetActive(false);

    }//ham tat GameObject di sau khi chet bao lau
        #endregion


    /// <summary>
    /// Two parallel queues that must always stay the same length. SetAction and GetAction always
    /// add and remove both together.
    /// </summary>
    [System.Serializable]
    private class QueueWaitAction
    {
        Queue<System.Action<Vector2>> listAction;
        Queue<Vector2> listLocal;

        public QueueWaitAction()
        {
            listAction = new Queue<System.Action<Vector2>>();
            listLocal = new Queue<Vector2>();
        }

        public void Clear()
        {
            listAction.Clear();
            listLocal.Clear();
        }

        public void SetAction(System.Action<Vector2> action, Vector2 localAction)
        {
            listAction.Enqueue(action);
            listLocal.Enqueue(localAction);
        }

        public void GetAction()
        {
            // Dequeue on an empty queue throws, so call this only when Count() is not 0.
            listAction.Dequeue()(listLocal.Dequeue());
        }

        public int Count()
        {
            return listAction.Count;
        }
    }
}
