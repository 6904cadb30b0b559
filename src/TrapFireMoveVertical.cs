/*
 * Fire that rises from a lower limit to an upper limit, then hides and jumps back to the bottom,
 * waits timeWaitAttack seconds, shows again and rises. A checkpoint that lists it calls
 * NotificationPointAcitivited in its Awake, so Start leaves the fire hidden and still until
 * ObjectActivited. Otherwise it cycles from the level start. While it is visible, its trigger
 * damages the player's main body and pushes it sideways.
 */
using UnityEngine;

/// <summary>
/// trap lua chay tu duoi len
/// </summary>
public class TrapFireMoveVertical : TrapManager
{
    [SerializeField]
    private float speedMove;
    [SerializeField]
    private Transform tfLimitUp;
    [SerializeField]
    private Transform tfLimitDown;

    [SerializeField]
    private float timeWaitAttack = 1;
    [Space]
    [SerializeField]
    private float damage;                    //sat thuong
    [SerializeField]
    private float forceAction;              //luc dua

    /// <summary>
    /// Set by a checkpoint's Awake, before this Start runs; a false value means the fire cycles
    /// from the level start.
    /// </summary>
    private bool isActivitedCheckPoint;

    /// <summary>
    /// Time spent hidden at the bottom; it is counted only while isMoveUp is false, and cleared
    /// when the fire shows again.
    /// </summary>
    private float timeWaitAttackCurrent;

    private SpriteRenderer sR;
    private new Collider2D collider;

    private bool isMove;
    private bool isMoveUp;

    protected override void Awake()
    {
        base.Awake();
        sR = GetComponentInChildren<SpriteRenderer>();
        collider = GetComponentInChildren<Collider2D>();
    }

    protected override void Start()
    {
        base.Start();
        isMoveUp = true;
        sR.enabled = false;
        collider.enabled = false;
        transform.position = tfLimitDown.position;
        // Fires not owned by a checkpoint start visible and rising at once; checkpoint-owned ones
        // stay hidden until activated.
        if (!isActivitedCheckPoint)
        {
            isMove = true;
            sR.enabled = true;
            collider.enabled = true;
        }
    }

    public override void NotificationPointAcitivited()
    {
        base.NotificationPointAcitivited();
        isActivitedCheckPoint = true;
    }

    public override void ObjectActivited()
    {
        base.ObjectActivited();
        // Activation is ignored by fires with no checkpoint, since they already run.
        if (isActivitedCheckPoint)
        {
            isMove = true;
            sR.enabled = true;
            collider.enabled = true;
        }
    }

    public override void ResetObject()
    {
        base.ResetObject();
        isMoveUp = true;
        sR.enabled = false;
        collider.enabled = false;
        // After a reset, checkpoint-owned fire stops until its checkpoint fires again, while
        // unowned fire keeps cycling.
        if (isActivitedCheckPoint)
        {
            isMove = false;
        }
        else
        {
            isMove = true;
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (isMove)
            {
                if (isMoveUp)
                {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitUp.position, speedMove * Time.fixedDeltaTime);
                    // MoveTowards lands exactly on the target, so the exact compare detects the
                    // top.
                    if ((Vector2)transform.position == (Vector2)tfLimitUp.position)
                    {
                        isMoveUp = false;
                        sR.enabled = false;
                        collider.enabled = false;
                        // At the top the fire hides and snaps to the bottom, so the next rise
                        // starts from there.
                        transform.position = tfLimitDown.position;
                    }
                }
                else
                {
                    timeWaitAttackCurrent += Time.fixedDeltaTime;
                    // With a strict comparison, the hidden wait lasts at least timeWaitAttack
                    // seconds.
                    if (timeWaitAttackCurrent > timeWaitAttack)
                    {
                        timeWaitAttackCurrent = 0;
                        isMoveUp = true;
                        sR.enabled = true;
                        collider.enabled = true;
                    }
                }
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            // The push is horizontal only, away from the fire's x position.
            Vector2 direction = transform.position.x < collision.transform.position.x ? Vector2.right : Vector2.left;
            collision.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, direction, forceAction);
        }
    }

    protected override void OnDrawGizmos()
    {
        // Marks both movement limits in the editor.
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(tfLimitUp.position, 0.25f);
        Gizmos.DrawWireSphere(tfLimitDown.position, 0.25f);
    }
}
