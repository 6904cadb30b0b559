/*
 * Runs the player's silk shot. ShootSpiderSilk places the silk at the shoot point and raycasts for
 * floor, and then FixedUpdate, while the player is in the HangSilk state, flies the silk to its
 * target and pulls the player toward a grip point. The shot ends through EndEventShootSpriderSilk
 * on a miss, when the player is within 0.5 units of the grip, after 2.5 seconds, or when the silk
 * touches a trap or a damageable object, which it damages with the player's bullet damage.
 */
using UnityEngine;

public class SpiderSilk : MonoBehaviourSample
{
    [SerializeField]
    private float speedMoveShootSilk;      //toc do ban to nhen
    [SerializeField]
    private float lenghtMaxSilk = 10;       //chieu dai toi da cua to nhen
    [SerializeField]
    private float speedMoveAstringent;      //toc do keo player len
    private bool isSpiderSilkMove;          //to nhen dang di chuyen
    private Transform tfPointShoot;         //diem xuat phat
    private bool isSilkGrip;                //to nhen co bam vao vat the
    private Vector2 localMoveTarget;        //vi tri muc tieu toi
    private float timeHangSilk;             //thoi gian treo to nhen
    private LineRenderer lineRenderer;

    protected override void Awake()
    {
        base.Awake();
        lineRenderer = GetComponent<LineRenderer>();
    }
    protected override void Start()
    {
        // The silk stays hidden until ShootSpiderSilk turns it on; lineRenderer is cached in
        // Awake, so it is ready by then.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ban to nhen
    /// </summary>
    public void ShootSpiderSilk(Vector2 direction, Transform tfPointShoot)
    {
        gameObject.SetActive(true);
        isSpiderSilkMove = true;
        transform.position = tfPointShoot.position;
        this.tfPointShoot = tfPointShoot;
        // The line's first point is the shoot point's offset from the silk, which is zero right
        // after the move above; FixedUpdate refreshes it each step as the silk flies.
        lineRenderer.SetPosition(0, tfPointShoot.position - transform.position);
        localMoveTarget = Physics2D.Raycast(tfPointShoot.position, direction, lenghtMaxSilk, Singleton<LayerManager>.instance.iLayerMaskFloor).point;
        isSilkGrip = true;
        // A zero hit point is taken to mean no floor was hit, so the silk flies to full length
        // along the direction and does not grip.
        if (localMoveTarget == Vector2.zero)    //khi to nhen khong bam vao 1 vat the nao
        {
            isSilkGrip = false;
            // Dividing by the magnitude normalizes the direction: direction (3, 4) with length 10
            // gives a target 6 right and 8 up from the shoot point.
            localMoveTarget = (Vector2)tfPointShoot.position + direction * lenghtMaxSilk / direction.magnitude;
        }
        // Only the sign of y picks the animation, and a flat shot (y of 0) counts as down.
        if (direction.y > 0)
        {
            Singleton<PlayerManager>.instance.playerAction.EventAnimationShootSpiderSilkUp();
        }
        else
        {
            Singleton<PlayerManager>.instance.playerAction.EventAnimationShootSpiderSilkDown();
        }
        // Clearing the timer makes the 2.5-second limit count from this shot.
        timeHangSilk = 0;
    }

    public void EndEventShootSpriderSilk()
    {
        gameObject.SetActive(false);
        // Setting the state to Jump stops FixedUpdate's work, since that work runs only in
        // HangSilk.
        Singleton<PlayerManager>.instance.playerState = PlayerManager.PlayerState.Jump;
    }

    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && Singleton<PlayerManager>.instance.playerState == PlayerManager.PlayerState.HangSilk)
        {
            lineRenderer.SetPosition(0, tfPointShoot.position - transform.position);
            if (isSpiderSilkMove)
            {
                transform.position = Vector2.MoveTowards(transform.position, localMoveTarget, Time.fixedDeltaTime * speedMoveShootSilk);
                // MoveTowards returns the target exactly once it is within one step, so this exact
                // comparison reliably ends the flight.
                if ((Vector2)transform.position == localMoveTarget)
                {
                    if (isSilkGrip)
                    {
                        isSpiderSilkMove = false;
                        // A grip point above the player picks the hang-up animation; level or
                        // lower picks hang-down.
                        if (localMoveTarget.y > Singleton<PlayerManager>.instance.tfPlayer.position.y)
                        {
                            Singleton<PlayerManager>.instance.playerAction.EventAnimationHangSpiderSilkUp();
                        }
                        else
                        {
                            Singleton<PlayerManager>.instance.playerAction.EventAnimationHangSpiderSilkDown();
                        }
                    }
                    else
                    {
                        Singleton<PlayerManager>.instance.spiderSilk.EndEventShootSpriderSilk();
                    }
                }
            }
            else
            {
                // In the pull phase the player moves toward the grip point, and the shot ends
                // within 0.5 units instead of at the exact point.
                Singleton<PlayerManager>.instance.tfPlayer.position = Vector2.MoveTowards(Singleton<PlayerManager>.instance.tfPlayer.position, localMoveTarget, Time.fixedDeltaTime * speedMoveAstringent);
                if (Vector2.Distance(Singleton<PlayerManager>.instance.tfPlayer.position, localMoveTarget) < 0.5f)
                {
                    Singleton<PlayerManager>.instance.spiderSilk.EndEventShootSpriderSilk();
                }
            }
            timeHangSilk += Time.fixedDeltaTime;
            // This limit applies in both the flight phase and the pull phase.
            if (timeHangSilk > 2.5f)
            {
                Singleton<PlayerManager>.instance.spiderSilk.EndEventShootSpriderSilk();
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        // Player-layer hits are ignored. A trap-layer hit always ends the shot, but a hit on any
        // other layer ends it only if the object can take damage. The damage direction points from
        // the hit object toward the silk.
        if (collision.gameObject.layer != Singleton<LayerManager>.instance.iLayerPlayer)
        {
            if (collision.gameObject.layer == Singleton<LayerManager>.instance.iLayerTrap)
            {
                if (collision.GetComponent<IObjectDamage>() != null)
                {
                    collision.GetComponent<IObjectDamage>().ObjectDamage(gameObject, Singleton<PlayerManager>.instance.playerProperty.damageBullet, (transform.position - collision.transform.position).normalized, 0);
                }
                Singleton<PlayerManager>.instance.spiderSilk.EndEventShootSpriderSilk();
            }
            else if (collision.GetComponent<IObjectDamage>() != null)
            {
                collision.GetComponent<IObjectDamage>().ObjectDamage(gameObject, Singleton<PlayerManager>.instance.playerProperty.damageBullet, (transform.position - collision.transform.position).normalized, 0);
                Singleton<PlayerManager>.instance.spiderSilk.EndEventShootSpriderSilk();
            }
        }
    }
}
