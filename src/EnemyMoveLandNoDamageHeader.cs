/*
 * Hurts the player on body contact and, when killed, hands its body to physics, moves to a layer
 * supplied by LayerManager and deactivates after 4 seconds of Playing time. Its own FixedUpdate
 * only times that death. It enters Move in Start unless NotificationPointAcitivited ran first, in
 * which case ObjectActivited sets Move later.
 */
using UnityEngine;

public class EnemyMoveLandNoDamageHeader : EnemyManager
{
    [Header("Attack")]
    [SerializeField] private float damageCollision;
    [SerializeField] private float forceCollision;
    [Header("Sound")]
    [SerializeField] private AudioClip soundDamage;
    [SerializeField] private AudioClip soundDie;
    /// <summary>
    /// Read only in Start, so setting it after Start does not change the state.
    /// </summary>
    private bool isActiCheckPoint;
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
        // A checkpoint's NotificationPointAcitivited runs in its Awake, before this Start; the
        // enemy then stays in its current state until ObjectActivited sets Move.
        if (!isActiCheckPoint)
        {
            enemyState = EnemyState.Move;
        }
    }

    public override void NotificationPointAcitivited()
    {
        base.NotificationPointAcitivited();
        isActiCheckPoint = true;
    }

    public override void ObjectActivited()
    {
        base.ObjectActivited();
        enemyState = EnemyState.Move;
    }

    protected override void Wounded()
    {
        base.Wounded();
        Singleton<SoundManager>.instance.PlaySFX(soundDamage);
    }

    /// <summary>
    /// Skips the base Died so the object stays visible while dying. Switching to a Dynamic body
    /// lets physics and gravity move it.
    /// </summary>
    protected override void Died()
    {
        enemyState = EnemyState.Died;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;
        animator.SetBool("isDie", true);
        Singleton<SoundManager>.instance.PlaySFX(soundDie);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (enemyState == EnemyState.Died)
            {
                timeDieCurrent += Time.fixedDeltaTime;
                // Counts only Playing steps, so with a 0.02 s fixed step the body disappears after
                // about 200 steps.
                if (timeDieCurrent > 4)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        // Calls the base handler first, unlike the other enemies shown.
        base.OnCollisionEnter2D(collision);
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            if (enemyState != EnemyState.Died)
            {
                // Knockback depends on facing, not on the player's side: scale.x 1 gives (-1, 0),
                // a push to the left, and scale.x -2 gives (2, 0), a stronger push to the right.
                collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageCollision, new Vector2(-transform.localScale.x, 0), forceCollision);
            }
        }
    }
}
