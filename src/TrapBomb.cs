/*
 * A bomb that explodes when the player's main body hits it, dealing damage and pushing the player
 * away. It turns off its collider so it explodes once, then the explosion animation hides it
 * through HideGameobj.
 */
using UnityEngine;

/// <summary>
/// bom no
/// </summary>
public class TrapBomb : MonoBehaviourSample
{
    [SerializeField]
    private float damage;
    [SerializeField]
    private float forcePushOut;
    private Animator animator;

    protected override void Awake()
    {
        animator = GetComponent<Animator>();

    }

    /// <summary>
    /// player cham bom
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);

        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character && collision.gameObject.GetComponent<IObjectDamage>() != null)
        {
            // The push points from the bomb to the player; with the bomb at (0, 0) and the player
            // at (3, 4), it is (0.6, 0.8).
            Vector2 directionAction = (collision.transform.position - transform.position).normalized;
            collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, directionAction, forcePushOut);
            GetComponent<Collider2D>().enabled = false;
            animator.SetBool("isExplossion",true);
        }
    }

    /// <summary>
    /// an obj luon(su kien animation)
    /// </summary>
    private void HideGameobj()
    {
        gameObject.SetActive(false);
    }
}
