/*
 * An enemy that swings on a DistanceJoint2D between anchors, which are the direct children of
 * tfSetPoint, moved by physics while in Move. Each Playing FixedUpdate aims the rope sprite at the
 * current anchor. When the sideways motion reverses, it hooks the next anchor ahead, or turns
 * around if it is past the last anchor on that side. A checkpoint notice keeps it kinematic until
 * ObjectActivited. On death it drops joint and rope, falls on iLayerNoCollisionPlayer and
 * deactivates after 4 s; while alive, contact with the player's Character part deals damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyMonkey : EnemyManager {
    #region[Properties]
    [SerializeField]
    private float damageCollision;
    [SerializeField]
    private float forceCollision;
    [SerializeField]
    private Transform tfRope;
    [SerializeField]
    private Transform tfSetPoint;
    [Header("Sound")]
    [SerializeField]
    private AudioClip soundDamage;
    [SerializeField]
    private AudioClip soundDie;
    #endregion

    private List<Transform> listTfSetPoint = new List<Transform>();
    private float localXLastFrame = 0;
    private bool isActiCheckPoint = false;
    private bool isMoveRight = false;
    private float timeDieCurrent = 0;
    private Transform tfSetPointCurrent;
    private DistanceJoint2D distanceJoint2D;
    private Animator animator;

    protected override void Awake() {
        base.Awake();

        distanceJoint2D = GetComponent<DistanceJoint2D>();
        animator = GetComponent<Animator>();
    }

    protected override void Start() {
        base.Start();

        // GetComponentsInChildren also returns tfSetPoint and deeper descendants, so the parent
        // check keeps direct children only, in hierarchy order. The swing code treats index 0 as
        // the leftmost anchor and the last index as the rightmost. With no children, the indexing
        // at the end of Start throws.
        foreach(Transform tf in tfSetPoint.GetComponentsInChildren<Transform>()) {
            if (tf.parent == tfSetPoint) {
                listTfSetPoint.Add(tf);
            }
        }

        // Without a checkpoint the monkey swings at once under physics; checkpoints send their
        // notices in Awake, before any Start, so the flag is already set.
        if (isActiCheckPoint == false) {
            enemyState = EnemyState.Move;
			GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        // Sets the previous x so the first step sees no reversal; the monkey always starts facing
        // right.
        localXLastFrame = transform.position.x;
        isMoveRight = true;
        transform.localScale = new Vector2(-Mathf.Abs(transform.localScale.x), transform.localScale.y);

        // Used for aiming the rope; the joint keeps its existing connected body until the first
        // switch.
        tfSetPointCurrent = listTfSetPoint[0];
    }

    /// <summary>
    /// The checkpoint calls this in its Awake. A kinematic body keeps the monkey still, and Start
    /// then skips entering Move.
    /// </summary>
    public override void NotificationPointAcitivited() {
        base.NotificationPointAcitivited();

        isActiCheckPoint = true;
		GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }

    /// <summary>
    /// Move state plus a dynamic body lets the joint swing it.
    /// </summary>
    public override void ObjectActivited() {
        base.ObjectActivited();

        enemyState = EnemyState.Move;
		GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

    protected override void Wounded() {
        base.Wounded();

        SoundManager.instance.PlaySFX(soundDamage);
    }

    /// <summary>
    /// base.Died is not called, so all death handling for this enemy happens here.
    /// </summary>
    protected override void Died() {
        enemyState = EnemyState.Died;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

        gameObject.layer = LayerManager.instance.iLayerNoCollisionPlayer;
        distanceJoint2D.enabled = false;
        tfRope.gameObject.SetActive(false);
        animator.SetBool("isDie", true);

        SoundManager.instance.PlaySFX(soundDie);
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();

        if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            if (enemyState == EnemyState.Move) {
                if (isMoveRight) {
                    Vector3 vectorTargetSetPointCurrent = tfSetPointCurrent.position - transform.position;
                    // 180 minus the atan2 angle mirrors the rope to suit the right-facing sprite.
                    // With the anchor straight above, atan2 gives 90 and the angle stays 90.
                    tfRope.localEulerAngles = new Vector3(0, 0, 180 - Mathf.Atan2(vectorTargetSetPointCurrent.y, vectorTargetSetPointCurrent.x) * Mathf.Rad2Deg);

                    // Moving back left since the last step means the swing peaked.
                    if (transform.position.x - localXLastFrame < 0f) {
                        // Take anchors at x 0, 4 and 8. A peak at x 9 is past the last one, so the
                        // monkey turns left. A peak at 5 instead hooks the first anchor to its
                        // right, the one at 8.
                        if (transform.position.x > listTfSetPoint[listTfSetPoint.Count - 1].position.x) {
                            isMoveRight = false;
                            transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x), transform.localScale.y);
                            // Facing left now, so the rope angle is used unmirrored.
                            tfRope.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(vectorTargetSetPointCurrent.y, vectorTargetSetPointCurrent.x) * Mathf.Rad2Deg);
                        } else {
                            for (int i = 0; i < listTfSetPoint.Count; i++) {
                                if (transform.position.x < listTfSetPoint[i].position.x) {
                                    distanceJoint2D.connectedBody = listTfSetPoint[i].GetComponent<Rigidbody2D>();
                                    tfSetPointCurrent = listTfSetPoint[i];
                                    break;
                                }
                            }
                        }
                    }
                } else {
                    Vector3 vectorTargetSetPointCurrent = tfSetPointCurrent.position - transform.position;
                    tfRope.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(vectorTargetSetPointCurrent.y, vectorTargetSetPointCurrent.x) * Mathf.Rad2Deg);

                    // Moving right again since the last step means the leftward swing peaked.
                    if (transform.position.x - localXLastFrame > 0f) {
                        // Mirror of the rightward case. With anchors at 0, 4 and 8, a peak at 3
                        // hooks the anchor at 0, found by scanning from the end. A peak at -1
                        // turns it right.
                        if (transform.position.x < listTfSetPoint[0].position.x) {
                            isMoveRight = true;
                            transform.localScale = new Vector2(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
                            tfRope.localEulerAngles = new Vector3(0, 0, 180 - Mathf.Atan2(vectorTargetSetPointCurrent.y, vectorTargetSetPointCurrent.x) * Mathf.Rad2Deg);
                        } else {
                            for (int i = listTfSetPoint.Count - 1; i >= 0; i--) {
                                if (transform.position.x > listTfSetPoint[i].position.x) {
                                    distanceJoint2D.connectedBody = listTfSetPoint[i].GetComponent<Rigidbody2D>();
                                    tfSetPointCurrent = listTfSetPoint[i];
                                    break;
                                }
                            }
                        }
                    }
                }

                // Updated after the checks on every Move step, so reversal is measured against the
                // previous physics step.
                localXLastFrame = transform.position.x;
            } else if (enemyState == EnemyState.Died) {
                // Counts only while Playing; deactivates after more than 4 s of fall.
                timeDieCurrent = timeDieCurrent + Time.fixedDeltaTime;
                if (timeDieCurrent > 4f) {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }

	protected override void OnCollisionEnter2D(Collision2D collision) {
		base.OnCollisionEnter2D(collision);

        // The push vector is (-localScale.x, 0), pointing the way the monkey faces with length
        // equal to its x scale. The Died check keeps a falling body from dealing damage.
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character && enemyState != EnemyState.Died) {
            collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(this.gameObject, damageCollision, new Vector2(-transform.localScale.x, 0), forceCollision);
        }
    }
}
