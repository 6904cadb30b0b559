/*
 * Slides a gate between an upper and a lower limit transform. Start snaps it to the nearer limit
 * and aims it at the other one. The gate starts still. It begins moving on a below contact with
 * the player layer, or, once a checkpoint has notified it, on ObjectActivited. With isLoop it
 * bounces between the limits; otherwise it stops at the far one. The arrival sound plays only
 * while the gate is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapGate : TrapManager {
    #region Variables
    [SerializeField]
    private float speedMove;

    [SerializeField]
    private bool isLoop;

    [SerializeField]
    private Transform tfLimitUp;

    [SerializeField]
    private Transform tfLimitDown;

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCTrapGate;

    /// <summary>
    /// Never cleared here. Once a checkpoint notifies the gate, only ObjectActivited starts it, and
    /// player contact no longer does.
    /// </summary>
    private bool isActivitedCheckPoint;
    private bool isMove;
    private bool isMoveUp;
    private bool isSound;
    private Vector2 localEntry;
    #endregion
    #region Built-in Methods
    protected override void Awake() {
        base.Awake();
        isSound = false;
    }

    protected override void Start() {
        base.Start();
        // Ties go to the upper limit. For example, y 2 between limits 0 and 4 snaps to 4 and moves
        // down.
        if (Mathf.Abs(transform.position.y - tfLimitDown.position.y) < Mathf.Abs(transform.position.y - tfLimitUp.position.y)) {
            transform.position = tfLimitDown.position;
            isMoveUp = true;
        } else {
            isMoveUp = false;
            transform.position = tfLimitUp.position;
        }
        // Kept as a Vector2, so a reset writes z as 0, as every MoveTowards step here already
        // does.
        localEntry = transform.position;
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
        // Only the position is restored. In non-loop mode isMoveUp never changes, so a trip after
        // a reset repeats the first one.
        transform.position = localEntry;
        isMove = false;
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && isMove == true) {
            if (isLoop == true) {
                if (isMoveUp == true) {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitUp.position, speedMove * Time.fixedDeltaTime);
                    // Compared as Vector2 because the gate's z is written as 0, while the limit's
                    // z may differ.
                    if ((Vector2)transform.position == (Vector2)tfLimitUp.position) {
                        isMoveUp = false;
                        if (isSound == true) {
                            SoundManager.instance.PlaySFX(aCTrapGate);
                        }
                    }
                } else {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitDown.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitDown.position) {
                        isMoveUp = true;
                        if (isSound == true) {
                            SoundManager.instance.PlaySFX(aCTrapGate);
                        }
                    }
                }
            } else {
                if (isMoveUp == true) {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitUp.position, speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitUp.position) {
                        // A one-way trip ends here, at the far limit, until activation or player
                        // contact turns isMove back on.
                        isMove = false;
                        if (isSound == true) {
                            SoundManager.instance.PlaySFX(aCTrapGate);
                        }
                    }
                } else {
                    transform.position = Vector2.MoveTowards(transform.position, tfLimitDown.position,
                        speedMove * Time.fixedDeltaTime);
                    if ((Vector2)transform.position == (Vector2)tfLimitDown.position) {
                        isMove = false;
                        if (isSound == true) {
                            SoundManager.instance.PlaySFX(aCTrapGate);
                        }
                    }
                }
            }
        }
    }

    protected override void OnBecameVisible() {
        base.OnBecameVisible();
        isSound = true;
    }

    protected override void OnBecameInvisible() {
        base.OnBecameInvisible();
        isSound = false;
    }

    public override void OnCollisionBelowEnter(GameObject objCollision, float damage) {
        // Any object on the player layer reported by the below-contact check starts the gate, but
        // only until a checkpoint has notified it.
        if (isActivitedCheckPoint == false && objCollision.layer == LayerManager.instance.iLayerPlayer) {
            isMove = true;
        }
    }

    protected override void OnDrawGizmos() {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(tfLimitUp.position, 0.25f);
        Gizmos.DrawWireSphere(tfLimitDown.position, 0.25f);
    }
    #endregion
}
