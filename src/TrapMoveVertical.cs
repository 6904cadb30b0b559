/*
 * Moves a hazard between an upper and a lower limit transform and damages the player on contact.
 * Start snaps it to the nearer limit and aims it at the other one, and records that as the reset
 * state. It moves from the start unless a checkpoint has notified it first. With isLoop it bounces
 * forever; otherwise it stops at the far limit. The movement is vertical, but the push it gives
 * the player is horizontal.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapMoveVertical : TrapManager {
    #region Variables
    [SerializeField]
    private float speedMove;

    [SerializeField]
    private bool isLoop;

    [SerializeField]
    private Transform tfLimitUp;

    [SerializeField]
    private Transform tfLimitDown;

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
    private bool isMoveUp;
    private bool isMoveUpEntry;
    /// <summary>
    /// A Vector2, so a reset writes z as 0, the same as every MoveTowards step below.
    /// </summary>
    private Vector2 localEntry;
    #endregion
    #region Built-in Methods
    protected override void Start() {
        base.Start();
        // Ties go to the upper limit. For example, y 2 between limits 0 and 4 snaps to 4 and heads
        // down.
        if (Mathf.Abs(transform.position.y - tfLimitDown.position.y) < Mathf.Abs(transform.position.y - tfLimitUp.position.y)) {
            transform.position = tfLimitDown.position;
            isMoveUp = true;
        } else {
            isMoveUp = false;
            transform.position = tfLimitUp.position;
        }
        // The snapped position and direction are what a reset returns to.
        localEntry = transform.position;
        isMoveUpEntry = isMoveUp;
        // With a checkpoint notice already in, isMove stays false until ObjectActivited.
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
        isMoveUp = isMoveUpEntry;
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
                if (isMoveUp == true) {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitUp.position, speedMove * Time.fixedDeltaTime);
                    // Compared as Vector2, since the trap's z is 0 after each step while the
                    // limit's z may not be.
                    if ((Vector2)transform.position == (Vector2)tfLimitUp.position) {
                        isMoveUp = false;
                    }
                } else {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitDown.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitDown.position) {
                        isMoveUp = true;
                    }
                }
            } else {
                if (isMoveUp == true) {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitUp.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitUp.position) {
                        // The one-way trip ends at the far limit until a reset or an activation
                        // turns isMove back on.
                        isMove = false;
                    }
                } else {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitDown.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitDown.position) {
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
        Gizmos.DrawWireSphere(tfLimitUp.position, 0.25f);
        Gizmos.DrawWireSphere(tfLimitDown.position, 0.25f);
    }

    #endregion
}
