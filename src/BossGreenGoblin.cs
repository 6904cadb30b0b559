using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss that appears at a given point, fires bullets at the player while in Attack state, and hides
/// once its appear time runs out.
/// </summary>
public class BossGreenGoblin : BossManager
{
    [Header("Attack")]
    [SerializeField]
    private float timeAttack = 1;                                               //thoi gian tan cong cua boss

    [SerializeField]
    private float timeAppear = 3;                                               //thoi gian boss xuat hien

    [SerializeField]
    private float speedBullet = 2.0f;                                            //toc do bullet

    [SerializeField]
    private float damageBullet = 10;                                             //sat thuong cua bullet

    [SerializeField]
    private float forceAction = 200;                                              //luc day day ke thu


    [SerializeField]
    private float Hp;                                                           //lượng máu hiện tại của BossGreenGoblin

    [Space]
    [SerializeField]
    private Transform tfPointAtack;                                             //vị trí sinh ra skill

    [SerializeField]
    private GameObject objBullet;                                               //Skill của boss

    #region Sound
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCAttackBullet;                                           //am thanh danh skill

    [SerializeField]
    private AudioClip aCUndergoDamage;                                          //am thanh bi danh

    [SerializeField]
    private AudioClip aCDie;                                                    //am thanh chet
    #endregion

    private float timeAttackCurrent;                                            //thoi gian tan cong count

    private float timeAppearCurrent;                                            //thoi gian xuat hien

    private CircleCollider2D collider;                                          //collider của boss

    private Animator animator;                                                  //animator của boss

    private GameObject objIns;                                                  //đối tượng khởi tạo tạm thời


    /// <summary>
    /// Caches the Animator and CircleCollider2D; both must be on this GameObject or later calls
    /// throw.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
        collider = GetComponent<CircleCollider2D>();

    }//hàm này được gọi trước lúc gọi hàm start


    protected override void Start()
    {
        base.Start();
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;

        // Starts hidden with the collider off so it can't be hit or collide until BossAppear runs.
        ChangeBossState(BossState.Hide);
        collider.enabled = false;
        this.gameObject.SetActive(false);
    }



    /// <summary>
    /// True only once the boss has died; any other state, including Hide, returns false.
    /// </summary>
    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (bossState == BossState.Die)
        {
            return true;
        }

        return false;
    }
    //bool này return true cho điểm lưu quan khi boss chết

    #region BossAppear () && BossDisappear()
    public override void BossAppear(Vector2 local)
    {
        base.BossAppear(local);

        //trạng thái boss hide chấp nhận cho boss xuất
        if (bossState == BossState.Hide)
        {
            // Deactivating first and then activating restarts the object even if it was already
            // active, so the Animator begins from its entry state.
            this.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
            transform.position = local;
            animator.SetBool("isAppear", true);
            // The collider is enabled only here, so the boss can't be touched while hidden.
            collider.enabled = true;
            ChangeBossState(BossState.Appear);
            // Resets the attack countdown so the first attack comes a full timeAttack after
            // appearing.
            timeAttackCurrent = 0;
        }
    }


    /// <summary>
    /// Turns the collider off at once so the boss stops colliding while the disappear animation
    /// plays.
    /// </summary>
    public override void BossDisappear()
    {
        base.BossDisappear();

        animator.SetBool("isAppear", false);
        collider.enabled = false;
        ChangeBossState(BossState.Disappear);
    }




    //set trạng thái của boss hide và tắt nó trên layerHierarchy
    private void BossHide()
    {
        // A dead boss is not sent to Hide, so Die stays the final state and CheckPointSaveLoadData
        // keeps returning true.
        if (bossState != BossState.Die)
        {
            ChangeBossState(BossState.Hide);
            this.gameObject.SetActive(false);
        }
    }
    #endregion


    /// <summary>
    /// Fires one bullet, but only while in Attack state; calls made in other states do nothing.
    /// </summary>
    public override void BossAttack()
    {
        if (bossState == BossState.Attack)
        {
            // The spawn point is cast to Vector2, so the bullet always spawns at z = 0.
            GameObject objBullets = Instantiate(objBullet, (Vector2)tfPointAtack.position, Quaternion.identity);

            BulletEnemyManager bullet = objBullets.GetComponent<BulletEnemyManager>();

            // This downward direction is passed in, but BulletBossGreenGoblin replaces it with the
            // direction toward the target.
            Vector2 directionMove = Vector2.down;

            Vector2 localTarget = Singleton<PlayerManager>.instance.tfPlayer.position;

            bullet.AttackBullet(directionMove, localTarget, speedBullet, damageBullet, forceAction);

            Singleton<SoundManager>.instance.PlaySFX(aCAttackBullet);
        }
    }

    //skill bullet của boss

    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the player's Character body part takes contact damage; other parts pass through
        // with no effect.
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            IObjectDamage objDamage = collision.gameObject.GetComponent<IObjectDamage>();
            Vector2 direction = (collision.transform.position - this.transform.position).normalized;
            // Contact uses the bullet's damage and a fixed force of 200 rather than forceAction.
            objDamage.ObjectDamage(this.gameObject, damageBullet, direction, 200);
        }
    }



    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (bossState != BossState.Die)
            {
                // Appear time only counts while the boss is visible, meaning Appear, Idle or
                // Attack.
                if (bossState == BossState.Hide || bossState == BossState.Disappear)
                {

                }
                else
                {
                    timeAppearCurrent += Time.fixedDeltaTime;

                    // With timeAppear = 3 and a 0.02 s fixed step, this fires on the 151st step,
                    // because the check is > and not >=.
                    if (timeAppearCurrent > timeAppear)
                    {
                        timeAppearCurrent = 0;

                        BossDisappear();
                    }
                }


                // Attack time only builds up in Idle. Leaving Attack is left to animation events
                // calling EventAniamtionChangBossState.
                if (bossState == BossState.Idle)
                {
                    timeAttackCurrent += Time.fixedDeltaTime;

                    if (timeAttackCurrent > timeAttack)
                    {
                        timeAttackCurrent = 0;

                        animator.SetBool("isAttack", true);

                        ChangeBossState(BossState.Attack);
                    }
                }
            }
        }
    }
    //cac kha nang boss tai day


    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        // Damage is ignored while dead or hidden, so one kill can't award points twice.
        if (bossState != BossState.Die && bossState != BossState.Hide)
        {
            if (objDamage.layer == Singleton<LayerManager>.instance.iLayerPlayer)
            {
                // Only hits from the player's SpriderSilk part hurt the boss.
                if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
                {

                    Hp -= damage;

                    // A hit that takes Hp to exactly 0 kills the boss. Starting Hp at 0 or below
                    // means the first hit kills.
                    if (Hp > 0)
                    {
                        LossHp();

                    }//mau boss bi giam di
                    else{
                        BossDie();

                        Singleton<GameLevelManager>.instance.AddPoint(pointReward);
                    }//boss chet

                }
            }//truong hop sat thuong ay khong hop le
        }
    }//ham xac nhan thang added cho boss bi damage boi player
        

    public override void LossHp()
    {
        base.LossHp();

        Singleton<SoundManager>.instance.PlaySFX(aCUndergoDamage);
    }//khi boss bi sat thuong 


    public override void BossDie()
    {
        ChangeBossState(BossState.Die);

        // Moves the body to a layer that no longer collides with the player, so the corpse can't
        // hurt the player as it falls.
        gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;

        // Switching to Dynamic lets the corpse fall under physics.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

        animator.SetBool("isDie", true);

        // The object is turned off 5 s after death. The state stays Die, so the save check still
        // reports finished.
        StartCoroutine(WaitDestroyGameObj(5));

        Singleton<SoundManager>.instance.PlaySFX(aCDie);

    }//khi boss chet


    IEnumerator WaitDestroyGameObj(float time)
    {
        yield return new WaitForSeconds(time);

        animator.SetBool("isDie", false);

        this.gameObject.SetActive(false);

    }//ham tat GameObject di sau khi chet bao lau


    /// <summary>
    /// Lets animation events set the state, for example going back to Idle after an attack.
    /// </summary>
    private void EventAniamtionChangBossState(BossState _bossState)
    {
        ChangeBossState(_bossState);
    }
}
