using UnityEngine;

/// <summary>
/// hop bat ra tan cong
/// </summary>
public class TrapBoxClown : TrapManager
{
    private Animator animator;

    protected override void Awake()
    {
        animator = GetComponent<Animator>();
    }
    /// <summary>
    /// bat dau tan cong
    /// </summary>
    public override void OnCollisionUpperEnter(GameObject objCollision, float damage)
    {
        base.OnCollisionUpperEnter(objCollision, damage);

        Attack();
    }

    /// <summary>
    /// bat dau tan cong
    /// </summary>
    public override void OnCollisionForwardEnter(GameObject objCollision, float damage)
    {
        base.OnCollisionForwardEnter(objCollision, damage);

        Attack();
    }

    /// <summary>
    /// bi to nhen danh trung
    /// </summary>
    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        base.ObjectDamage(objDamage, damage, directionAttack, forceAction);

        // Only a hit from the grappling line removes the box.
        if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
        {
            Destroy();
        }
    }

    /// <summary>
    /// tan cong
    /// </summary>
    private void Attack()
    {
        animator.SetBool("isAttack", true);
    }

    private void Destroy()
    {
        gameObject.SetActive(false);
    }
}
