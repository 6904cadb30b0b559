/*
 * A bomb that the BossJoker code spawns and then sets up through AddPropertyBoom. While the game
 * is playing, it counts fixed-step time and explodes once that count passes timeExplosion. It also
 * explodes on trigger contact with the floor or player layer. Exploding damages and pushes nearby
 * damageable objects outside the enemy layer, then freezes the bomb, turns off its collider and
 * plays a sound.
 */
using UnityEngine;

public class BoomBossJoker : MonoBehaviourSample
{

    [SerializeField]
    private float timeExplosion = 5;                                                //thoi gian boom no

    private float damage;                                                           //sat thuong cua boom

    private float rangeDamage;                                                      //pham vi sat thuong

    private float forceAction;                                                      //luc day bay 

    private float timeExplossionCurrent;                                            //thoi gian boom no hien tai

    private bool isBoomExplossion;                                                  //co cho phep no

    private Rigidbody2D rig;

    private Animator animator;

    //sound
    [Header("Sound")]
    [SerializeField]
    private AudioClip acBoomExplossion;


    protected override void Awake()
    {
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();

        isBoomExplossion = false;
    }


    /// <summary>
    /// Call this right after spawning: until then damage, radius and push force all stay 0.
    /// </summary>
    public void AddPropertyBoom(float damage, float rangeDamage, float forceAction)
    {
        this.damage = damage;
        this.rangeDamage = rangeDamage;
        this.forceAction = forceAction;
    }


    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (!isBoomExplossion)
            {
                boomTime();
            }
        }
    }

    /// <summary>
    /// Time only counts while playing, so a pause delays the blast; with timeExplosion 5 and 0.02 s
    /// steps it fires after about 250 steps.
    /// </summary>
    private void boomTime()
    {
        timeExplossionCurrent += Time.fixedDeltaTime;

        if (timeExplossionCurrent > timeExplosion)
        {
            BoomExplossion();
        }
    }//ham boom no khi het time


    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == Singleton<LayerManager>.instance.iLayerFloor)
        {
            BoomExplossion();
        }
        else if (collision.gameObject.layer == Singleton<LayerManager>.instance.iLayerPlayer)
        {
            BoomExplossion();
        }
    }//khi cham dat hoac cham player boom se phat no

    private void BoomExplossion()
    {
        // Set first so FixedUpdate stops calling boomTime once the bomb has gone off.
        isBoomExplossion = true;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, rangeDamage);
        foreach (Collider2D hit in colliders)
        {
            if (hit.GetComponent<IObjectDamage>() != null)
            {
                // Enemy-layer objects are skipped, so the blast never hurts the boss or other
                // enemies.
                if (hit.gameObject.layer != Singleton<LayerManager>.instance.iLayerEnemy)
                {
                    // Points from the bomb centre to the target; once normalized, the push uses
                    // the same force at any distance.
                    Vector2 direction = hit.transform.position - transform.position;
                    hit.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, direction.normalized, forceAction);
                }

            }
        }

        animator.SetBool("isExplossion", true);
        // Kinematic with zero velocity keeps the explosion animation still where it went off.
        rig.bodyType = RigidbodyType2D.Kinematic;

        rig.velocity = Vector2.zero;
        
        // Without this, a later floor or player contact would run the explosion again.
        GetComponent<Collider2D>().enabled = false;

        Singleton<SoundManager>.instance.PlaySFX(acBoomExplossion);

    }
    //phat no

    private void EventAnimationEndExplossion()
    {
        // The bomb is only deactivated here, not destroyed.
        this.gameObject.SetActive(false);
    }
}
