/*
 * A stretchable robot arm that lengthens toward an aimed direction and then shrinks back. It
 * repeats this numberAttack times, then hides itself and tells the boss to return to Idle.
 * StartHandAttack places and aims the arm. FixedUpdate then changes the sprite height, moves the
 * tip point to the end of the sprite, and checks a circle at the tip for the player or the floor
 * to decide when to retract.
 */
using UnityEngine;

public class BossDr_OctopusHandRobot : MonoBehaviourSample
{
    [SerializeField]
    private Transform tfPointAttack;

    [Space]
    [SerializeField]
    private BossDr_Octopus bossDr_Octopus;

    private float damage;
    private int numberAttack;
    private int numberAttackCurrent;
    private bool isAttack;
    private bool isDirectionMove;
    private float speedMove;
    private Vector2 localStart;
    private Vector2 localTarget;

    [SerializeField]
    private float distanceMax = 10f;

    /// <summary>
    /// Radius of the hit circle at the tip, kept between 0 and 1 in the inspector.
    /// </summary>
    [Range(0, 1)]
    [SerializeField]
    private float limitDamage = .5f;
    private Collider2D colliderCollision;

    private SpriteRenderer sR;

    protected override void Awake()
    {
        sR = GetComponent<SpriteRenderer>();
    }

    protected override void Start()
    {
        ResetHandRobot();
        isAttack = false;
        gameObject.SetActive(false);
    }

    private void ResetHandRobot()
    {
        numberAttackCurrent = 0;
        tfPointAttack.localPosition = Vector2.zero;
        // A height of zero means fully retracted. FixedUpdate uses the tip reaching zero distance
        // to count one finished strike.
        sR.size = new Vector2(sR.size.x, 0);
    }

    public void StartHandAttack(Vector2 localStart, Vector2 localTarget, float speedMove, float damage, int numberAttack)
    {
        ResetHandRobot();

        isAttack = true;
        isDirectionMove = true;

        gameObject.SetActive(true);
        transform.position = localStart;

        this.speedMove = speedMove;
        this.damage = damage;
        this.numberAttack = numberAttack;
        this.localStart = localStart;
        this.localTarget = localTarget;

        HandAttack(localStart, localTarget);
    }

    private void HandAttack(Vector2 localStart, Vector2 localTarget)
    {
        // Each strike aims at a new point shifted by a whole number from -3 to 2 in x, so repeated
        // strikes spread around the target.
        Vector2 localRealTarget = new Vector2(localTarget.x + Random.Range(-3,3), localTarget.y);
        Vector2 dir = (localRealTarget - localStart).normalized;
        // Atan2 measures the angle from +x. Subtracting 90 turns the local up axis, which the
        // sprite's height grows along, toward dir. Example: dir (0, -1) gives -90 - 90 = -180, so
        // the arm points down.
        transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90);
    }

    public void StopHandAttack()
    {
        isAttack = false;
        gameObject.SetActive(false);
        // The boss ignores this call while it is dead or hidden.
        bossDr_Octopus.ChangeStateAtEndBossAttack(BossManager.BossState.Idle);
    }

    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && isAttack)
        {
            if (numberAttackCurrent < numberAttack)
            {
                if (isDirectionMove)
                {
                    sR.size = new Vector2(sR.size.x, sR.size.y + Time.fixedDeltaTime * speedMove);
                    // OverlapCircle returns a single collider, so only that one is checked in each
                    // step.
                    colliderCollision = Physics2D.OverlapCircle(tfPointAttack.position, limitDamage);
                    if (colliderCollision != null)
                    {
                        if(PlayerManager.CheckBodyPartPlayerCollision(colliderCollision.gameObject) == PlayerManager.BodyParts.Character)
                        {
                            colliderCollision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, Vector2.zero, 0);
                            // The arm starts retracting after a hit, and no check runs while it
                            // retracts, so each extension damages the player at most once.
                            isDirectionMove = false;
                        }
                        else if(colliderCollision.gameObject.layer == Singleton<LayerManager>.instance.iLayerFloor && Vector2.Distance(tfPointAttack.position, transform.position) > 2)
                        {
                            isDirectionMove = false;
                        }
                    }
                }
                else
                {
                    // Clamped at zero so the distance test below can reach exactly 0.
                    sR.size = new Vector2(sR.size.x, Mathf.Max(0, sR.size.y - Time.fixedDeltaTime * speedMove));
                }

                
                tfPointAttack.localPosition = new Vector2(0, sR.size.y);

                // Example: with distanceMax 10, the arm turns back once its tip is more than 10
                // units from the base.
                if(Vector2.Distance(tfPointAttack.position, transform.position) > distanceMax)
                {
                    isDirectionMove = false;
                }
                else if(Vector2.Distance(tfPointAttack.position, transform.position) <= 0)
                {
                    isDirectionMove = true;
                    numberAttackCurrent++;
                    HandAttack(localStart, localTarget);
                }
            }
            else
            {
                StopHandAttack();
            }
        }
    }

    protected override void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(tfPointAttack.position, limitDamage);
    }
}
