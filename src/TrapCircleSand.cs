/*
 * Rolls a sand circle horizontally from its spawn point toward a target x, then sets its appear
 * animation once it arrives or after five seconds of travel, whichever comes first.
 * StartTrapCircleSand must be called after spawning; until then isMove is false and FixedUpdate
 * does nothing. Touching the player's body deals the stored damage and pushes the player away from
 * the circle.
 */
using UnityEngine;

public class TrapCircleSand : MonoBehaviourSample
{
    private float damage;
    private float forceCollision;
    private float speedMove;
    private Vector2 directionMove;
    private Vector2 localTarget;

    private bool isMove;
    private float timeMoveCurrent;

    private Animator animator; 
    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
    }
    public void StartTrapCircleSand(Vector2 directionMove, Vector2 localTarget, float speedMove, float damage, float forceCollision)
    {
        this.damage = damage;
        this.forceCollision = forceCollision;
        this.speedMove = speedMove;
        this.directionMove = directionMove;
        this.localTarget = localTarget;
        isMove = true;
        Attack();
    }
    private void Attack()
    {
        // Exact comparison with 1 means only a direction like Vector2.right plays the right-moving
        // animation; any other value, zero included, plays the left one.
        if (directionMove.x == 1)
        {
            animator.SetBool("isMoveRight", true);
        }
        else
        {
            animator.SetBool("isMoveRight", false);
        }
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && isMove)
        {
            // Only x moves, so the circle keeps its spawn height; MoveTowards returns the target
            // itself once within one step, so the equality below can hold. At speed 4 over 5 units
            // it arrives after 1.25 seconds.
            transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, localTarget.x, speedMove * Time.fixedDeltaTime), transform.position.y);
            if (transform.position.x == localTarget.x)
            {
                isMove = false;
                animator.SetBool("isAppear", true);
            }
            timeMoveCurrent += Time.fixedDeltaTime;
            // Ends the roll after 5 seconds of play even if the target is never reached, for
            // example with speedMove zero.
            if (timeMoveCurrent > 5)
            {
                isMove = false;
                animator.SetBool("isAppear", true);
            }
        }
    }
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            Vector2 direction = (transform.position.x > collision.transform.position.x) ? Vector2.left : Vector2.right;
            collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(this.gameObject, damage,direction, forceCollision);
        }
    }
    /// <summary>
    /// Destroys the object outright, where TrapSandSaw only deactivates.
    /// </summary>
    private void DestroyObj()
    {
        Destroy(this.gameObject);
    }
}
