/*
 * Moves a hazard between an upper and a lower limit like the plain vertical trap, and also turns
 * it to face its direction of travel. DirectionObject sets the rotation from isMoveUp, so it runs
 * after every change to that flag: in Start, in ResetObject, and at each turn in loop mode. A
 * checkpoint notice makes it wait for ObjectActivited. Trigger contact with the player's body
 * deals damage and a horizontal push.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapMoveVerticalDirection : TrapManager {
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
        // Ties go to the upper limit. For example, y 2 between limits 0 and 4 snaps to 4, heads
        // down and is flipped.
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
        // The orientation must match the starting direction before the first step.
        DirectionObject();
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

    public override void ResetObject() {
        base.ResetObject();
        transform.position = localEntry;
        isMoveUp = isMoveUpEntry;
        DirectionObject();
        if (isActivitedCheckPoint == true) {
            isMove = false;
        } else {
            isMove = true;
        }
    }

    private void DirectionObject() {
        if (isMoveUp) {
            // Upright while heading up. A 180-degree turn about x flips it for the downward leg.
            // Both branches replace any other local rotation.
            transform.localEulerAngles = Vector3.zero;
        } else {
            transform.localEulerAngles = new Vector3(180, 0, 0);
        }
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && isMove == true) {
            if (isLoop == true) {
                if (isMoveUp == true) {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitUp.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitUp.position) {
                        isMoveUp = false;
                        // Only the looping path turns at a limit. A one-way trip stops still
                        // facing the way it travelled.
                        DirectionObject();
                    }
                } else {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitDown.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitDown.position) {
                        isMoveUp = true;
                        DirectionObject();
                    }
                }
            } else {
                if (isMoveUp == true) {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitUp.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitUp.position) {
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
    #endregion
}
