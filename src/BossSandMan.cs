/*
 * Runs a sand boss that comes up at a given position, turns toward the player while idle, and
 * alternates two attacks that each spawn a trap prefab. After a fixed time on the field it sinks
 * away again. State flows Hide → Appear → Idle ⇄ Attack → Disappear → Hide, and Die can be reached
 * from any state but Hide once Hp runs out. Appear, Disappear and each attack are finished by a
 * matching Event… method, so each animator bool set on entry needs that method before the state
 * moves on. FixedUpdate drives every timer, and the game-finish check reports true only once the
 * boss is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSandMan : BossManager
{ 

    /// <summary>
    /// Remaining health; each qualifying bullet hit subtracts its damage, and the boss dies as soon
    /// as this reaches zero or below.
    /// </summary>
    [SerializeField] private float Hp;
    [SerializeField] private float damageCollision;
    
    [SerializeField] private float damageTrapSandman = 10;
    [SerializeField] private float speedMoveTrapSandman = 2;

    [SerializeField] private float distanceTrapCircleMove=5;
    [Header("Attack")]
    [SerializeField] private GameObject objTrapSandSaw;
    [SerializeField] private Transform tfpointAttackStomping;
    [Space]
    [SerializeField] private GameObject objTrapCircleSand;
    [SerializeField] private Transform tfpointAttackCircleSand;
    [SerializeField] private float damageCircleSand;
    [SerializeField] private float speedMovecircleSand;


    /// <summary>
    /// Minimum (x) and maximum (y) seconds of idling between attacks; every attack draws the next
    /// wait from this range.
    /// </summary>
    [SerializeField] private Vector2 limitTimeAttack;
    [Header("AI")]
    [SerializeField] private float timeAppear=15;
    [Header("Sound")]
    [SerializeField] private AudioClip aCAttackII;
    [SerializeField] private AudioClip aCAttackI;
    [SerializeField] private AudioClip aCUndergoDamage;
    [SerializeField] private AudioClip aCDie;

    /// <summary>
    /// Both intervals start at zero, so on the first Idle physics step the boss turns toward the
    /// player and also launches its first attack.
    /// </summary>
    private float timeDirectionPlayer;
    private float timeDirectionPlayerCurrent;

    private float timeAttack;
    private float timeAttackCurrent;

    private float  timeAppearCurrent;


    private CapsuleCollider2D collider;
    private Rigidbody2D rig;
    private Animator animator;
    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
        collider = GetComponent<CapsuleCollider2D>();
        rig = GetComponent<Rigidbody2D>();
    }
    protected override void Start()
    {
        base.Start();
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;
        // Starts hidden and inactive with the collider off, so nothing touches it until BossAppear
        // brings it in.
        ChangeBossState(BossState.Hide);
        collider.enabled = false;
        gameObject.SetActive(false);
    }
    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (bossState == BossState.Die)
            return true;
        return false;
    }
    public override void BossAppear(Vector2 local)
    {
        // Only a hidden boss can appear; a call in any other state is ignored.
        if (bossState == BossState.Hide)
        {
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            transform.position = local;
            animator.SetBool("isAppear",true);
            // Kinematic with the collider off during the appear animation so it neither falls nor
            // collides; EventAniamtionEndAppear switches both back.
            rig.bodyType = RigidbodyType2D.Kinematic;
            ChangeBossState(BossState.Appear);
        }
    }
    /// <summary>
    /// Finishes the appear step: collision and physics come on, and Idle lets FixedUpdate start
    /// facing and attacking.
    /// </summary>
    private void EventAniamtionEndAppear()
    {
        collider.enabled = true;
        rig.bodyType = RigidbodyType2D.Dynamic;
        ChangeBossState(BossState.Idle);
    }
    public override void BossDisappear()
    {
        // Freezes the body and turns off collision for the disappear animation;
        // EventAnimationEndDispapear then returns to Hide and deactivates, which is the state
        // BossAppear requires.
        base.BossDisappear();
        animator.SetBool("isAppear",false);
        collider.enabled = false;
        rig.bodyType = RigidbodyType2D.Kinematic;
        rig.velocity = Vector2.zero;
        ChangeBossState(BossState.Disappear);

    }
    private void EventAnimationEndDispapear()
    {
        ChangeBossState(BossState.Hide);
        gameObject.SetActive(false);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // A dead boss skips every timer, so it neither attacks nor disappears.
        if(GameManager.gameStatus  == GameManager.GameStatus.Playing  && bossState!= BossState.Die)
        {
            // The appear timer stands still while hidden or disappearing.
            if((bossState  != BossState.Hide && bossState !=BossState.Disappear)) 
            {
                timeAppearCurrent += Time.fixedDeltaTime;
                // With a 0.02 s fixed step and timeAppear 15, the boss leaves after about 750
                // steps out of hiding, even mid-attack.
                if(timeAppearCurrent > timeAppear)
                {
                timeAppearCurrent =0;
                 BossDisappear();
                }
            }
            if(bossState == BossState.Idle)
            {
                timeDirectionPlayerCurrent += Time.fixedDeltaTime;
                if (timeDirectionPlayerCurrent > timeDirectionPlayer)
                {
                    timeDirectionPlayerCurrent = 0;
                    // The int overload of Random.Range excludes its upper bound, so the interval
                    // here is 3 seconds.
                    timeDirectionPlayer = Random.Range(3, 4);
                    // Rotation 0 faces left and 180 faces right, the convention
                    // EventAnimationEndAttackII reads to aim the circle.
                    if (PlayerManager.instance.tfPlayer.position.x < transform.position.x)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                }
            }
            if(bossState == BossState.Idle)
            {
                timeAttackCurrent += Time.fixedDeltaTime;
                if(timeAttackCurrent > timeAttack)
                {
                    BossAttack();
                    timeAttackCurrent = 0;
                }
            }
        }
    }
    public override void BossAttack()
    {
        // The float overload includes both ends, so limits (2, 4) give any wait from 2 to 4
        // seconds.
        timeAttack =Random.Range(limitTimeAttack.x, limitTimeAttack.y);
        ChangeBossState(BossState.Attack);
        // Excluding the upper bound, this yields 1 or 2, one value per attack.
        switch (Random.Range(1, 3))
        {
            case 1:
                BossAttackStomping();
                break;
            case 2:
                BossAttackRollingCircleSand();
                break;
        }
    }
    private void BossAttackStomping()
    {
        animator.SetBool("isAttackI", true);
        SoundManager.instance.PlaySFX(aCAttackI);
    }
    private void EventAnimationEndAttackI() {
        // Spawns only if still attacking; if the appear timer moved the boss to Disappear
        // mid-animation, no trap is made, yet the bool below is still cleared.
        if (bossState == BossState.Attack)
        {
            GameObject obj = Instantiate(objTrapSandSaw, tfpointAttackStomping.position, Quaternion.identity);
            // The saw travels from the stomping point to the player's current x at that point's
            // height, with push force 200.
            obj.GetComponent<TrapSandSaw>().StartTrapSandSaw(new Vector2(0, 0), new Vector2(PlayerManager.instance.tfPlayer.position.x, tfpointAttackStomping.position.y), speedMoveTrapSandman, damageTrapSandman, 200);
            ChangeBossState(BossState.Idle);
        }
        animator.SetBool("isAttackI", false);
    }
    private void BossAttackRollingCircleSand()
    {
        animator.SetBool("isAttackII", true);
        SoundManager.instance.PlaySFX(aCAttackII);
    }
    private void EventAnimationEndAttackII()
    {
        animator.SetBool("isAttackII", false);
        if (bossState == BossState.Attack)
        {
            GameObject obj = Instantiate(objTrapCircleSand, tfpointAttackCircleSand.position, Quaternion.identity);
            // Picks the side the boss faces: y rotation 180 means right.
            Vector2 direction = (transform.localEulerAngles.y == 180) ? Vector2.right : Vector2.left;
            // Example: boss at x 10 facing right with distance 5 sends the circle toward x 15,
            // with push force 300.
            obj.GetComponent<TrapCircleSand>().StartTrapCircleSand(direction, (Vector2)transform.position + direction *distanceTrapCircleMove, speedMovecircleSand, damageCircleSand, 300);
            ChangeBossState(BossState.Idle);
        }
    }
    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if (bossState != BossState.Die && bossState !=BossState.Hide)
        {
            // Only bullet-tagged objects classed as SpriderSilk hurt the boss; the player's body
            // is handled in OnCollisionEnter2D instead.
            if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk && objDamage.CompareTag("Bullet"))
            {
                Hp -= damage;
                if (Hp > 0)
                {
                    LossHp();
                }
                else
                {
                    BossDie();
                    GameLevelManager.instance.AddPoint(pointReward);
                    rig.bodyType = RigidbodyType2D.Dynamic;
                    // The corpse slides 3 units per second along the hit direction;
                    // directionAttack.x of -0.4 gives velocity (-3, 0).
                    rig.velocity = new Vector2(Mathf.Sign(directionAttack.x), 0) * 3;
                }
            }
        }
    }
    public override void LossHp()
    {
        base.LossHp();
        SoundManager.instance.PlaySFX(aCUndergoDamage);
    }
    public override void BossDie()
    {
        ChangeBossState(BossState.Die);
        // Switches to the layer LayerManager gives as iLayerNoCollisionPlayer for the 5-second
        // death animation.
        gameObject.layer = LayerManager.instance.iLayerNoCollisionPlayer;
        animator.SetBool("isDie", true);
        StartCoroutine(WaitDestroyGameObj(5));
        SoundManager.instance.PlaySFX(aCDie);
    }
    /// <summary>
    /// Clears isDie and deactivates after the given seconds; the object is kept, not destroyed.
    /// </summary>
    IEnumerator WaitDestroyGameObj(float time)
    {
        yield return new WaitForSeconds(time);
        animator.SetBool("isDie", false);
        this.gameObject.SetActive(false);
    }
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            // Pushes the player away from the boss's centre with force 200.
            collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(this.gameObject,damageCollision, (PlayerManager.instance.tfPlayer.position.x > this.transform.position.x)?Vector2.right:Vector2.left, 200);
        }
    }
}
