/*
 * A breakable box. A hit from an object outside the enemy layer sets the Animator's isBroken flag,
 * spawns a copy of objItems at the box's position and plays the break sound. The flag doubles as
 * the guard against repeat breaks, and HideGameObj deactivates the box.
 */
using UnityEngine;

public class ItemsBoxContainItem : MonoBehaviourSample ,IObjectDamage
{
    [SerializeField]
    private GameObject objItems;

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCTrapBrocken;

    private Animator animator;

    #region MonoBehaviourSample
    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
    }
    #endregion

    public void ObjectDamage(GameObject objDamage ,float damage, Vector2 directionAttack, float forceAction)
    {
        // Only the first non-enemy hit breaks the box and spawns objItems.
        if (objDamage.layer != Singleton<LayerManager>.instance.iLayerEnemy && !animator.GetBool("isBroken"))
        {
            animator.SetBool("isBroken", true);
            Instantiate(objItems, transform.position, Quaternion.identity);

            Singleton<SoundManager>.instance.PlaySFX(aCTrapBrocken);
        }
    }

    public void HideGameObj()
    {
        gameObject.SetActive(false);
    }
}
