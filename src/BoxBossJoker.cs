/*
 * Runs a box trap: it waits while resting, then opens and damages the player every physics step
 * while the player stands in a vertical line above its attack point. AddPropertyBox supplies the
 * damage, trigger range and knockback force, and resets the box to closed. FixedUpdate counts time
 * only while vertical velocity is exactly zero, and it opens the box after timeWait seconds or as
 * soon as the player is within rangeAttack. A spider-silk hit deactivates the box.
 */
using UnityEngine;

public class BoxBossJoker : MonoBehaviourSample,IObjectDamage {

    [SerializeField]
    Transform tfPointAttack;

    [SerializeField]
    float timeWait = 5;
    [SerializeField]
    float lengthAttack = 1;

    [Header("Sound")]
    [SerializeField]
    AudioClip acOpenBox;

    float damage;
    float rangeAttack;
    float forceAction;

    float timeWaitCurrent;

    bool isAttack;

    RaycastHit2D hit;

    Animator animator;
    Rigidbody2D rig;


    protected override void Awake()
    {
        rig = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    protected override void Start()
    {
        // Stops the box from physically colliding with the player, so the player only interacts
        // with it through the raycast and damage calls.
        Physics2D.IgnoreCollision(
            GetComponent<Collider2D>(),
            Singleton<PlayerManager>.instance.tfPlayer.GetComponent<Collider2D>(),
            true);

        isAttack = false;
    }

    public void AddPropertyBox(float damage, float rangeAttack, float forceAction)
    {
        // Resets the open flag, the timer and the animation, so the box returns to a waiting state
        // whenever it is reused.
        isAttack = false;
        timeWaitCurrent = 0;
        animator.SetBool("isAttack", false);

        this.damage = damage;
        this.rangeAttack = rangeAttack;
        this.forceAction = forceAction;

    }

    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (!isAttack)
            {
                // The wait only counts while the box is not moving vertically, meaning it has
                // landed or is resting.
                if (rig.velocity.y == 0)
                {
                    timeWaitCurrent += Time.fixedDeltaTime;
                    if (timeWaitCurrent > timeWait)
                    {
                        Attack();
                    }
                    else if (Vector2.Distance(Singleton<PlayerManager>.instance.tfPlayer.position, transform.position) <= rangeAttack)
                    {
                        Attack();
                    }
                }
            }
            else
            {
                // Once the box is open, it damages the player on every step in which the line
                // above the point hits the character. The knockback x uses the integer overload,
                // so it is −1 or 0.
                hit = Physics2D.Linecast(tfPointAttack.position, tfPointAttack.position + Vector3.up * lengthAttack, Singleton<LayerManager>.instance.iLayerMaskPlayer);
                if (hit && PlayerManager.CheckBodyPartPlayerCollision(hit.transform.gameObject) == PlayerManager.BodyParts.Character)
                {
                    hit.transform.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, new Vector2(Random.Range(-1, 1), 1), forceAction);
                }
            }
        }
    }

    public void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        // Only spider silk removes the box; the other parameters are ignored.
        if (PlayerManager.CheckBodyPartPlayerCollision(objDamage)== PlayerManager.BodyParts.SpriderSilk)
        {
            Destroy();
        }
    }

    void Attack()
    {
        isAttack = true;
        animator.SetBool("isAttack", true);

        Singleton<SoundManager>.instance.PlaySFX(acOpenBox);
    }


    void Destroy()
    {
        gameObject.SetActive(false);
    }

    protected override void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(tfPointAttack.position, tfPointAttack.position + Vector3.up * lengthAttack);
    }
}
