/*
 * Moves a hazard between a left and a right limit transform and damages the player on contact.
 * Start snaps it to the nearer limit and aims it at the other one, and records that as the reset
 * state. It moves from the start unless a checkpoint has notified it, in which case it waits for
 * ObjectActivited. With isLoop it bounces forever; otherwise it stops at the far limit. Trigger
 * contact with the player's body deals damage and a horizontal push away from the trap.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapMoveHorizontal : TrapManager {
    #region Variables
    [SerializeField]
    private float speedMove;

    [SerializeField]
    private bool isLoop;

    [SerializeField]
    private Transform tfLimitRight;

    [SerializeField]
    private Transform tfLimitLeft;

    [Space]
    [SerializeField]
    private float damage;

    [SerializeField]
    private float forceAction;

    /// <summary>
    /// Never cleared here, so once a checkpoint has notified the trap, every later reset leaves it
    /// waiting.
    /// </summary>
    private bool isActivitedCheckPoint;
    private bool isMove;
    private bool isMoveRight;
    private bool isMoveRightEntry;
    /// <summary>
    /// A Vector2, so a reset writes z as 0, the same as every MoveTowards step below.
    /// </summary>
    private Vector2 localEntry;
    #endregion
    #region Built-in Methods
    protected override void Start() {
        base.Start();
        // Ties go to the right limit. For example, x 3 between limits 0 and 6 snaps to 6 and heads
        // left.
        if (Mathf.Abs(transform.position.x - tfLimitLeft.position.x) < Mathf.Abs(transform.position.x - tfLimitRight.position.x)) {
            transform.position = tfLimitLeft.position;
            isMoveRight = true;
        } else {
            isMoveRight = false;
            transform.position = tfLimitRight.position;
        }
        // The snapped position and direction are what a reset returns to.
        localEntry = transform.position;
        isMoveRightEntry = isMoveRight;
        // A checkpoint's notice comes in its Awake, before this Start, so a trap it holds waits.
        if (isActivitedCheckPoint == false) {
            isMove = true;
        }
    }

    public override void NotificationPointAcitivited() {
        base.NotificationPointAcitivited();
        isActivitedCheckPoint = true;
    }

    public override void ObjectActivited() {
        base.ObjectActivited();
        if (isActivitedCheckPoint == true) {
            isMove = true;
        }
    }

    /// <summary>
    /// Back where Start put it, heading the same way; once a checkpoint is active the trap waits
    /// for ObjectActivited, otherwise it moves at once.
    /// </summary>
    public override void ResetObject() {
        base.ResetObject();
        transform.position = localEntry;
        isMoveRight = isMoveRightEntry;
        if (isActivitedCheckPoint == true) {
            isMove = false;
        } else {
            isMove = true;
        }
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && isMove == true) {
            if (isLoop == true) {
                if (isMoveRight == true) {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitRight.position, speedMove * Time.fixedDeltaTime);
                    // Compared as Vector2, since the trap's z is 0 after each step while the
                    // limit's z may not be.
                    if ((Vector2)transform.position == (Vector2)tfLimitRight.position) {
                        isMoveRight = false;
                    }
                } else {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitLeft.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitLeft.position) {
                        isMoveRight = true;
                    }
                }
            } else {
                if (isMoveRight == true) {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitRight.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitRight.position) {
                        // The one-way trip ends at the far limit until a reset or an activation
                        // turns isMove back on.
                        isMove = false;
                    }
                } else {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitLeft.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitLeft.position) {
                        isMove = false;
                    }
                }
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision) {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character) {
            // Pushes away from the trap along x; an equal x counts as the player being on the
            // left.
            var directionAction = transform.position.x < collision.transform.position.x ? Vector2.right : Vector2.left;
            collision.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, directionAction, forceAction);
        }
    }

    protected override void OnDrawGizmos() {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(tfLimitRight.position, 0.25f);
        Gizmos.DrawWireSphere(tfLimitLeft.position, 0.25f);
    }

    #endregion
}
