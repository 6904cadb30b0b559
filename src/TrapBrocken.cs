/*
 * A trap that breaks when a player-layer object collides with it or damages it, or when its
 * checkpoint activates it. Died turns off the box collider, starts the break animation and plays a
 * sound, and the animation then hides the trap through HideTrap. ResetObject re-enables the
 * collider and the object.
 */
using UnityEngine;

/// <summary>
/// trap vo khi player cham
/// </summary>
public class TrapBrocken : TrapManager
{
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCTrapDie;          //am thanh obj dies
    private Animator animator;
    private BoxCollider2D boxCollider;

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider2D>();
    }


    public override void ObjectActivited()
    {
        // Activation from a checkpoint breaks the trap at once, with no player contact needed.
        Died();
    }

    public override void ResetObject()
    {
        boxCollider.enabled = true;
        gameObject.SetActive(true);
    }

    public override void OnCollisionColliderEnter(GameObject objCollision, float damage)
    {
        // Only player-layer contact breaks it; other colliders leave it standing.
        if (objCollision.layer == Singleton<LayerManager>.instance.iLayerPlayer)
        {
            Died();
        }
    }

    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if (objDamage.layer == Singleton<LayerManager>.instance.iLayerPlayer)
        {
            Died();
        }
    }

    protected override void Died()
    {
        // Turning off the collider first stops further contacts from calling Died again while the
        // animation plays.
        boxCollider.enabled = false;
        animator.SetBool("isBrocken", true);
        Singleton<SoundManager>.instance.PlaySFX(aCTrapDie);
    }

    /// <summary>
    /// an trap(su kien animation)
    /// </summary>
    public void HideTrap()
    {
        gameObject.SetActive(false);
    }
}
