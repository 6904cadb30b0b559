/*
 * A stone pinning the old man. While the linked OldmanPressedStone is in Life, a hit from the
 * player's SpriderSilk part turns off this stone's collider, reports StoneBreak and sets the stone
 * flying upward. Once it reaches its target it deactivates, and ResetObject returns it to its
 * start with the collider on.
 */
using UnityEngine;

public class StonePressedOldman : MonoBehaviourSample, IObjectLoadPointSave, IObjectDamage
{
    [SerializeField]
    private OldmanPressedStone oldmanPressedStone;
    [SerializeField]
    private float speedFly = 3;

    private bool isFly;
    private Vector2 localEntry;
    private Vector2 localTarget;
    private Collider2D collider;

    #region MonoBehaviourSample
    protected override void Awake()
    {
        collider = GetComponent<Collider2D>();

        // Both points are world positions fixed in Awake, and the target lies 4 units straight up,
        // so (2,1) gives (2,5).
        localEntry = transform.position;
        localTarget = localEntry + Vector2.up * 4;
    }

    protected override void Start()
    {
        isFly = false;
    }

    protected override void FixedUpdate()
    {
        if (isFly)
        {
            transform.position = Vector2.MoveTowards(transform.position, localTarget, speedFly * Time.fixedDeltaTime);
            // Exact equality works because MoveTowards returns the target itself once it is within
            // one step.
            if ((Vector2)transform.position == localTarget)
            {
                gameObject.SetActive(false);
            }
        }
    }
    #endregion

    public void ResetObject()
    {
        gameObject.SetActive(true);

        isFly = false;
        collider.enabled = true;
        // Snapping back to the Awake position undoes the flight, so a reset stone can be broken
        // again.
        transform.position = localEntry;
    }

    public void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if (oldmanPressedStone.oldmanState == OldmanPressedStone.OldmanState.Life)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
            {
                isFly = true;
                // With the collider off, the flying stone stops taking physics contacts.
                collider.enabled = false;

                oldmanPressedStone.StoneBreak();
            }
        }
    }
}
