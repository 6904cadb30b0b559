/*
 * Moves a sand saw in a straight line to a target point, then sets its appear animation. The box
 * collider is switched off at start, so no trigger hits occur while it stays off. A player body
 * entering its trigger takes the stored damage with an upward push.
 */
using UnityEngine;

public class TrapSandSaw : MonoBehaviourSample
{
     protected float damage;
    protected float forceCollision;
    protected float speedMove;
    protected Vector2 directionMove;
    protected Vector2 localTarget;


    private bool isMove;

    private Animator animator;
    private BoxCollider2D boxCollider;
    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider2D>();
    }
    public void StartTrapSandSaw( Vector2 directionMove, Vector2 localTarget, float speedMove, float damage, float forceCollision)
    {
        this.damage = damage;
        this.forceCollision = forceCollision;
        this.speedMove = speedMove;
        this.directionMove = directionMove;
        this.localTarget = localTarget;
        isMove = true;
        boxCollider.enabled = false;
    }
 
    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && isMove)
        {
            transform.position = Vector2.MoveTowards(transform.position, localTarget, speedMove * Time.fixedDeltaTime);
            // The exact comparison works because Vector2.MoveTowards returns the target itself on
            // the final step.
            if ((Vector2)transform.position == localTarget)
            {
                isMove = false;
                TrapAttack();
            }
        }
    }
    private void TrapAttack()
    {
    animator.SetBool("isAppear",true);
    }
    private void DisAppear()
    {
        animator.SetBool("isAppear",false);
    }
    private void DestroyGameObj()
    {
        // Deactivates rather than destroying the object.
        gameObject.SetActive(false);
    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            // The push is straight up whatever side the player enters from.
            collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(this.gameObject,damage, Vector2.up, forceCollision);
        }
    }
}
