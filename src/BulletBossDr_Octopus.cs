/*
 * A boss bullet that flies in a straight line toward the target given to BulletPlayAttack. It
 * damages the player's Character body part on contact. On any trigger contact it stops and plays a
 * destroy animation, whose end event deactivates it.
 */
using UnityEngine;

public class BulletBossDr_Octopus : MonoBehaviourSample
{
    private Vector2 directionMove;

    private float speedMove;
    private float damage;

    private bool isMove;

    private Collider2D collider;

    private Animator animator;

    protected override void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void BulletPlayAttack(Vector2 localTarget, float speedMove, float damage)
    {
        // The direction is fixed at launch, so the bullet does not follow a moving player.
        directionMove = (localTarget - (Vector2)transform.position).normalized;
        this.speedMove = speedMove;
        this.damage = damage;
        isMove = true;
    }
    protected override void FixedUpdate()
    {
        if(GameManager.gameStatus == GameManager.GameStatus.Playing && isMove)
        {
            transform.Translate(directionMove * speedMove * Time.fixedDeltaTime);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if(PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, Vector2.zero, 0);
            isMove = false;
        }
        else if(collision.gameObject.layer == Singleton<LayerManager>.instance.iLayerFloor && collision.tag == "Below")
        {
            gameObject.layer = Singleton<LayerManager>.instance.iLayerNoCollisionPlayer;
        }
        // Every trigger contact ends the flight and starts the destroy animation, whatever it hit.
        animator.SetBool("isDestroy", true);
        isMove = false;
    }

    private void EventAnimatorEndHide()
    {
        gameObject.SetActive(false);
    }
}
