/*
 * Drives the boss's silk line: it flies out from the boss's hand to full length, grabs the player
 * or stops at a solid collider, then pulls back. A grabbed player is dragged along x to the hand,
 * and contact at the hand ends the silk and deals the bite damage. BossVenom starts a shot through
 * ShootSpiderSilk. Every ending goes through EndSpiderSilk, which returns the boss to Idle and
 * hides this object.
 */
using UnityEngine;

public class SilkSpriderBossVenom : MonoBehaviourSample
{
    [SerializeField] private BossVenom bossVenom;
    [SerializeField] private float timeExisSilk = 5;
    /// <summary>
    /// Radius of the circle around the tip that looks for the player during the outward flight.
    /// </summary>
    [SerializeField] private float limitCheckPlayer = 0.15f;

    private float speedMoveSilk = 2;
    private float lenghtMaxSilk;

    private float damageSilkNear;
    private float forceDamage;
    private Vector2 localTarget;
    private Vector2 directionAttack;
    private Transform tfPointShoot;

    /// <summary>
    /// isAction means a shot is running, isDirection means it is flying out rather than back, and
    /// isLockPlayer means the player is held.
    /// </summary>
    private bool isAction;
    private bool isDirection;
    private bool isLockPlayer;

    private float timeExisSilkCurrent;
    private Collider2D objCheckPlayer;

    private LineRenderer lineRenderer;
    private RaycastHit2D hit;

    protected override void Awake()
    {
        base.Awake();
        lineRenderer = GetComponent<LineRenderer>();
    }    
    /// <summary>
    /// Starts hidden; ShootSpiderSilk shows it.
    /// </summary>
    protected  override void Start()
    {
        gameObject.SetActive(false);
    }   

    /// <summary>
    /// Aims a full-length shot: the tip target is the hand plus lenghMaxSilk along the direction to
    /// localMoveTarget, whatever the player's distance. Example: hand (0,0), target (3,4) and
    /// length 10 give direction (0.6,0.8) and a tip target of (6,8).
    /// </summary>
    public void ShootSpiderSilk(float lenghMaxSilk, float speedMoveSilk, float damage, float forceDamage, Vector2 localMoveTarget ,Transform tfPointShoot)
    {
        gameObject.SetActive(true);
        transform.position = tfPointShoot.position;
        // Point 0 holds the hand's offset from this object and is refreshed on each step as the
        // tip moves.
        lineRenderer.SetPosition(0, tfPointShoot.position - transform.position);
        // The push is to the right when the target is right of the tip, otherwise to the left,
        // including at equal x.
        directionAttack = localMoveTarget.x > transform.position.x ? Vector2.right : Vector2.left;

        
        Vector2 vtNomalize = (localMoveTarget - (Vector2)tfPointShoot.position).normalized;
        localTarget = new Vector2(lenghMaxSilk * vtNomalize.x, vtNomalize.y * lenghMaxSilk) + (Vector2)tfPointShoot.position;
        this.speedMoveSilk = speedMoveSilk;
        this.tfPointShoot = tfPointShoot;
        damageSilkNear = damage;
        this.forceDamage = forceDamage;

        isAction = true;
        isDirection = true;
        isLockPlayer = false;
        this.lenghtMaxSilk = lenghMaxSilk;
        timeExisSilkCurrent = 0;
    }    
    /// <summary>
    /// Clears all flags, returns the boss to Idle and hides the silk. It does not give the player
    /// control back; the callers that need that do it themselves.
    /// </summary>
    public void EndSpiderSilk()
    {
        isDirection = false;
        isAction = false;
        isLockPlayer = false;
        bossVenom.StopAttackSilkDragDrop();
        gameObject.SetActive(false);
    }   
    /// <summary>
    /// Ends a grab at the hand: gives control back, then damages the player, pushing them along
    /// directionAttack with forceDamage.
    /// </summary>
    public void BossVenomAttackNear()
    {
        EndSpiderSilk();
        Singleton<PlayerManager>.instance.PlayerEndLoseControl();
        Singleton<PlayerManager>.instance.playerAction.ObjectDamage(bossVenom.gameObject, damageSilkNear, directionAttack, forceDamage);
    }    
    protected override void FixedUpdate()
    {
        if(GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (isAction)
            {
                lineRenderer.SetPosition(0, tfPointShoot.position - transform.position);
                if (isDirection)
                {
                    // Outward flight; reaching the tip target turns the shot into a return.
                    transform.position = Vector2.MoveTowards(transform.position, localTarget, speedMoveSilk * Time.fixedDeltaTime);
                    if((Vector2)transform.position == localTarget)
                    {
                        isDirection = false;
                    }    

                    // The player is checked after each step out, so a grab can stop the flight
                    // short of its full length.
                    objCheckPlayer = Physics2D.OverlapCircle(transform.position, limitCheckPlayer, Singleton<LayerManager>.instance.iLayerMaskPlayer);
                    if (objCheckPlayer)
                    {
                        if (PlayerManager.CheckBodyPartPlayerCollision(objCheckPlayer.gameObject) == PlayerManager.BodyParts.Character)
                        {
                            isDirection = false;
                            isLockPlayer = true;
                            Singleton<PlayerManager>.instance.PlayerLoseControl();
                        }
                        else if (!objCheckPlayer.isTrigger)
                        {
                            // A solid collider that is not the hero stops the silk, which pulls
                            // itself back.
                            isDirection = false;
                            isLockPlayer = false;
                        }
                    }    
                }
                else
                {
                    if (isLockPlayer)
                    {
                        // Drags only the player's x toward the hand at silk speed, and the tip
                        // then rides on the player.
                        Singleton<PlayerManager>.instance.tfPlayer.position = new Vector2(Mathf.MoveTowards(Singleton<PlayerManager>.instance.tfPlayer.position.x, tfPointShoot.position.x, speedMoveSilk * Time.fixedDeltaTime), Singleton<PlayerManager>.instance.tfPlayer.position.y);
                        transform.position = Singleton<PlayerManager>.instance.tfPlayer.position;

                        // A 0.1-unit ray from the hand toward the push side finds the player once
                        // they are pulled close, which triggers the bite.
                        hit = Physics2D.Raycast(tfPointShoot.position, directionAttack, 0.1f, Singleton<LayerManager>.instance.iLayerMaskPlayer);
                        if (hit)
                        {
                            if(PlayerManager.CheckBodyPartPlayerCollision(hit.transform.gameObject) == PlayerManager.BodyParts.Character)
                            {
                                BossVenomAttackNear();
                            }
                              
                        }    
                    }
                    else
                    {
                        // Nothing is held, so the tip returns to the hand and the shot ends when
                        // it arrives.
                        transform.position = Vector2.MoveTowards(transform.position, tfPointShoot.position, speedMoveSilk * Time.fixedDeltaTime);
                        if((Vector2)transform.position == (Vector2)tfPointShoot.position)
                        {
                            EndSpiderSilk();
                        }    
                    }    
                    // The lifetime counts only after the outward flight ends, and it ends a pull
                    // that never reaches the hand, giving the player control back as the bite does.
                    timeExisSilkCurrent += Time.fixedDeltaTime;

                    if(timeExisSilkCurrent > timeExisSilk)
                    {
                        if (isLockPlayer)
                        {
                            Singleton<PlayerManager>.instance.PlayerEndLoseControl();
                        }
                        EndSpiderSilk();
                    }    
                }    
            }    
        }
    }    


}
