/*
 * Drives a stationary enemy that turns toward the player and fires bullets in timed bursts. While
 * Playing and activated, FixedUpdate runs two Idle timers: one re-faces the player every
 * timeChangeDirection seconds, and the other waits a random interval before AttackBullet sets the
 * Attack state and animator flag. EventAnimationAttackBullet spawns the bullet and
 * EventAnimationEndAttackBullet returns to Idle; each acts only while the state is still Attack.
 * Activation is immediate unless NotificationPointAcitivited ran before Start, in which case
 * ObjectActivited enables it.
 */
using UnityEngine;

public class EnemyNoMoveAndAttackBullet : EnemyManager
{
    private Transform tfPlayer;
    [SerializeField] private float timeChangeDirection = 2;
    private float timeChangeDirectionCurrent;
    [Header("Collision")]
    [SerializeField] private float damageCollision;
    [SerializeField] private float forceCollision;
    [Header("Bullet")]
    [SerializeField] private Vector2 limitTimeAttack;
    [SerializeField] private Transform tfPointAttackBullet;
    [SerializeField] private GameObject objBullet;
    [SerializeField] private float speedBullet;
    [SerializeField] private float damageBullet;
    [SerializeField] private float forceCollisionBullet;
    [Header("Sound")]
    [SerializeField] private AudioClip soundAttackBullet;
    [SerializeField] private AudioClip soundDamage;
    [SerializeField] private AudioClip soundDie;
    private bool isActiCheckPoint;
    /// <summary>
    /// Gates all of FixedUpdate, including the death timer, so an enemy killed before activation is
    /// not removed by that timer.
    /// </summary>
    private bool isObjectActivited;
    /// <summary>
    /// Starts at 0, so the first Idle step after activation already passes the check and attempts
    /// an attack before a random interval is drawn.
    /// </summary>
    private float timeAttack;
    private float timeAttackCurrent;
    private float timeDieCurrent;
    private Animator animator;

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
    }

    protected override void Start()
    {
        base.Start();
        if (!isActiCheckPoint)
        {
            isObjectActivited = true;
        }
        // Cached once here and used by both the timers and the collision knockback.
        tfPlayer = Singleton<PlayerManager>.instance.tfPlayer;
        enemyState = EnemyState.Idle;
    }

    public override void NotificationPointAcitivited()
    {
        base.NotificationPointAcitivited();
        isActiCheckPoint = true;
    }

    public override void ObjectActivited()
    {
        base.ObjectActivited();
        isObjectActivited = true;
    }

    protected override void Died()
    {
        enemyState = EnemyState.Died;
        GetComponent<Rigidbody2D>().gravityScale = 1;
        gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;
        animator.SetBool("isDie", true);
        Singleton<SoundManager>.instance.PlaySFX(soundDie);
    }

    protected override void Wounded()
    {
        base.Wounded();
        Singleton<SoundManager>.instance.PlaySFX(soundDamage);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (isObjectActivited)
            {
                if (enemyState == EnemyState.Idle)
                {
                    timeChangeDirectionCurrent += Time.fixedDeltaTime;
                    if (timeChangeDirectionCurrent > timeChangeDirection)
                    {
                        timeChangeDirectionCurrent = 0;
                        // Facing uses the sign of localScale.x. With the enemy at x 8 and the
                        // player at x 2, scale.x becomes positive, so the bullet direction
                        // (-scale.x, 0) points left toward the player.
                        if (transform.position.x - tfPlayer.position.x > 0)
                        {
                            transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x), transform.localScale.y);
                        }
                        else
                        {
                            transform.localScale = new Vector2(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
                        }
                    }
                    // This timer, like the facing timer, pauses while the state is Attack, so
                    // intervals count only Idle time.
                    timeAttackCurrent += Time.fixedDeltaTime;
                    if (timeAttackCurrent > timeAttack)
                    {
                        timeAttackCurrent = 0;
                        // The interval is redrawn even when the player is out of range, so a
                        // skipped shot waits a full new interval.
                        timeAttack = Random.Range(limitTimeAttack.x, limitTimeAttack.y);
                        // Range is horizontal only: a player 9.5 units away triggers an attack,
                        // but one 10 units away does not.
                        if (Mathf.Abs(transform.position.x - tfPlayer.position.x) < 10)
                        {
                            AttackBullet();
                        }
                        
                    }
                }
                else if (enemyState == EnemyState.Died)
                {
                    timeDieCurrent += Time.fixedDeltaTime;
                    if (timeDieCurrent > 4)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    private void AttackBullet()
    {
        enemyState = EnemyState.Attack;
        animator.SetBool("isAttack", true);
    }

    private void EventAnimationAttackBullet()
    {
        // Returns early if the enemy died mid-clip, because Died replaced the Attack state.
        if (enemyState == EnemyState.Attack)
        {
            Singleton<SoundManager>.instance.PlaySFX(soundAttackBullet);
            GameObject bullet = Instantiate(objBullet, tfPointAttackBullet.position, Quaternion.identity);
            // The bullet receives both the facing direction and the player's current position.
            bullet.GetComponent<BulletEnemyManager>().AttackBullet(new Vector2(-transform.localScale.x, 0), tfPlayer.position, speedBullet, damageBullet, forceCollisionBullet);
        }
    }

    private void EventAnimationEndAttackBullet()
    {
        if (enemyState == EnemyState.Attack)
        {
            enemyState = EnemyState.Idle;
            animator.SetBool("isAttack", false);
        }
    }

    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        if (enemyState != EnemyState.Died)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                // Side is judged from the cached player transform rather than the colliding
                // object.
                if (transform.position.x - tfPlayer.position.x > 0)
                {
                    collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageCollision, Vector2.left, forceCollision);
                }
                else
                {
                    collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageCollision, Vector2.right, forceCollision);
                }
            }
        }
    }
}
