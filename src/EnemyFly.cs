/*
 * Moves a flying enemy along a waypoint path, hurts the player on body contact and lets it fall
 * after death. Start collects the direct children of objFilePathMove as waypoints. FixedUpdate
 * then moves toward one waypoint at a time, advances on arrival and deactivates the object after
 * the last one. If NotificationPointAcitivited ran before Start, the enemy waits in Idle until
 * ObjectActivited sets Move. ResetObject returns a surviving enemy to the first waypoint.
 */
using System.Collections.Generic;
using UnityEngine;
public class EnemyFly : EnemyManager, IObjectLoadPointSave
{
    [SerializeField] private float damageCollision;
    [SerializeField] private float forceCollision;
    [SerializeField] private float speedMove;
    [SerializeField] private GameObject objFilePathMove;
    [Header("Sound")]
    [SerializeField] private AudioClip soundDamage;
    [SerializeField] private AudioClip soundDie;
    /// <summary>
    /// Waypoint transforms in hierarchy order. A waypoint's position is copied into localTarget
    /// only when it becomes the target.
    /// </summary>
    private List<Transform> listLocalPathMove = new List<Transform>();
    private bool isActiCheckPoint;
    private Vector2 localTarget;
    private int indexListPathMove;
    /// <summary>
    /// Seconds spent dead during Playing steps. ResetObject acts only when Hp &gt; 0, so a dead
    /// enemy never needs it cleared.
    /// </summary>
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
        foreach (Transform item in objFilePathMove.GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren also returns objFilePathMove's own Transform and deeper
            // descendants, and this parent test keeps only the direct children.
            if (item.parent == objFilePathMove.transform)
            {
                listLocalPathMove.Add(item);
            }
        }
        enemyState = EnemyState.Idle;
        if (!isActiCheckPoint)
        {
            enemyState = EnemyState.Move;
        }
        indexListPathMove = 0;
        // Needs at least one waypoint child, because indexing an empty list throws. The enemy is
        // not teleported here, so it first flies from where it was placed to waypoint 0.
        localTarget = listLocalPathMove[indexListPathMove].position;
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
    /// <summary>
    /// Only a living enemy is revived, which also reactivates one that was disabled after finishing
    /// its path.
    /// </summary>
    public void ResetObject()
    {
        if (Hp > 0)
        {
            gameObject.SetActive(true);
            enemyState = EnemyState.Idle;
            if (!isActiCheckPoint)
            {
                enemyState = EnemyState.Move;
            }
            indexListPathMove = 0;
            localTarget = listLocalPathMove[indexListPathMove].position;
            // Placing it exactly on waypoint 0 makes the next Move step register arrival and
            // target index 1.
            transform.position = localTarget;
        }
    }
    protected override void Wounded()
    {
        base.Wounded();
        Singleton<SoundManager>.instance.PlaySFX(soundDamage);
    }
    /// <summary>
    /// Does not call the base Died, so the object stays active while gravity scale 1 lets it fall
    /// and the layer from LayerManager takes effect.
    /// </summary>
    protected override void Died()
    {
        enemyState = EnemyState.Died;
        GetComponent<Rigidbody2D>().gravityScale = 1;
        gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;
        animator.SetBool("isDie", true);
        Singleton<SoundManager>.instance.PlaySFX(soundDie);
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (enemyState == EnemyState.Move)
                {
                    // MoveTowards never overshoots and returns the target itself once within one
                    // step, so the equality test is reached. With speedMove 3 and a 0.02 s step,
                    // each step covers 0.06 units, so a waypoint 0.9 units away is reached in 15
                    // steps.
                    transform.position = Vector2.MoveTowards(transform.position, localTarget, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == localTarget)
                    {
                        indexListPathMove++;
                        if (indexListPathMove < listLocalPathMove.Count)
                        {
                            localTarget = listLocalPathMove[indexListPathMove].position;
                        }
                        else
                        {
                            gameObject.SetActive(false);
                        }
                    }
                }
                else if (enemyState == EnemyState.Died)
                {
                    timeDieCurrent += Time.fixedDeltaTime;
                    // Removes the body after more than 4 seconds of Playing time spent dead.
                    if (timeDieCurrent > 4)
                    {
                        gameObject.SetActive(false);
                    }
                }
        }
    }

    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        if (enemyState != EnemyState.Died)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                // Knockback points away from the enemy. With the enemy at x 5 and the player at x
                // 3, the difference of 2 is positive and the push is Vector2.left; equal x pushes
                // right.
                if (transform.position.x - collision.transform.position.x > 0)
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

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.color = Color.green;
        // Rebuilds the waypoint list locally so the path draws in the editor before Start. n
        // waypoints give n-1 segments, with no closing line.
        List<Transform> listLocalPathMove = new List<Transform>();
        foreach (Transform item in objFilePathMove.GetComponentsInChildren<Transform>())
        {
            if (item.parent == objFilePathMove.transform)
            {
                listLocalPathMove.Add(item);
            }
        }
        for (int index = 0; index < listLocalPathMove.Count - 1; index++)
        {
            Gizmos.DrawLine(listLocalPathMove[index].position, listLocalPathMove[index + 1].position);
        }
    }
}
