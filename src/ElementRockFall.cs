using UnityEngine;

/// <summary>
/// phan tu da roi
/// </summary>
public class ElementRockFall : TrapManager
{
    [SerializeField]
    private float damageTrap;                       //sat thuong cua phan tu
    [Header("Property Fall")]
    [SerializeField]
    private Vector2 directionDrop;       //huong roi
    [SerializeField]
    private float speedMove;                  //toc do roi

    private bool isMove;
    private Vector2 localEntry;
    private Collider2D collider;
    private Animator animator;

    protected override void Awake()
    {
        base.Awake();
        collider = GetComponent<Collider2D>();
        animator = GetComponent<Animator>();
    }
    protected override void Start()
    {
        base.Start();
        // The start position is recorded in Start, so ResetObject can return the rock there after
        // it has fallen.
        localEntry = transform.position;
    }

    /// <summary>
    /// kich hoat roi
    /// </summary>
    public override void ObjectActivited()
    {
        base.ObjectActivited();
        isMove = true;
        collider.enabled = true;
        animator.enabled = true;
        animator.SetBool("isDrop", true);
    }

    /// <summary>
    /// dua da ve vi tri ban dau
    /// </summary>
    public override void ResetObject()
    {
        transform.position = localEntry;
        isMove = false;
        animator.enabled = false;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// di chuyen
    /// </summary>
    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (isMove)
            {
                // Translate moves in local space, so directionDrop rotates with the rock.
                transform.Translate(directionDrop * Time.fixedDeltaTime * speedMove);
            }
        }
    }

    /// <summary>
    /// player va cham
    /// </summary>
    public override void OnCollisionColliderEnter(GameObject objCollision, float damage)
    {
        base.OnCollisionColliderEnter(objCollision, damage);
        if (objCollision.layer == Singleton<LayerManager>.instance.iLayerPlayer)
        {
            // Assumes the player object carries an IObjectDamage; the rock shatters after the hit.
            objCollision.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageTrap, Vector2.zero, 0);
            Fall();
        }
    }

    /// <summary>
    /// va cham voi vat the khong thuoc lop trap
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);

        // Touching other trap-layer objects, such as neighbouring rocks, does not shatter it.
        if (collision.gameObject.layer != Singleton<LayerManager>.instance.iLayerTrap)
        {
            Fall();
        }
    }

    /// <summary>
    /// vo
    /// </summary>
    private void Fall()
    {
        // The collider is turned off so a shattering rock cannot hit again; HideObject finishes it
        // from the animation.
        isMove = false;
        collider.enabled = false;
        animator.SetBool("isDrop", false);
        animator.SetBool("isFall", true);
    }

    /// <summary>
    /// an da sau khi vo(su kien animation)
    /// </summary>
    public void HideObject()
    {
        animator.SetBool("isFall", false);
        gameObject.SetActive(false);
    }
}
