/*
 * Moves a ground enemy sideways in FixedUpdate, but only while the game is Playing and the sibling
 * EnemyManager is in the Move state. It turns the sprite by the sign of localScale.x to face the
 * way it walks. EnemyManager can raise enterChangeLocalTarget to send the enemy to a given x; when
 * it arrives, EnemyManager gets back the exit state that came with that target. The rest of the
 * time it walks toward the two limit transforms. With isLoop it bounces between them; without it,
 * it goes Idle at the first limit it reaches. Patrol steps depend on EnemyCheckPointManager
 * reporting ground below and nothing ahead.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyCheckPointManager))]
[RequireComponent(typeof(EnemyManager))]
public class AIEnemyMoveLand : MonoBehaviourSample {
	#region[Properties]
	[SerializeField]
	private float speedMove;

	[Header("Limit Move")]
    [SerializeField]
    private bool isMoveRight;
	[SerializeField]
	private bool isLoop = false;
	[SerializeField]
	private Transform tfLimitRight;
	[SerializeField]
	private Transform tfLimitLeft;

    private bool isMoveFollow = false;
    private Vector2 localMoveTarget = Vector2.zero;
    private EnemyManager.EnemyState stateExit;
    #endregion

    private EnemyManager enemyManager;
    private EnemyCheckPointManager enemyCheckPointManager;

    protected override void Awake() {
        base.Awake();

        enemyManager = GetComponent<EnemyManager>();
        enemyCheckPointManager = GetComponent<EnemyCheckPointManager>();

        // Lets EnemyManager push a follow target into this component; EnterChangeLocalTarget
        // decides whether to take it.
        enemyManager.enterChangeLocalTarget += EnterChangeLocalTarget;
    }

    protected override void Start() {
        base.Start();

        // A negative x scale means facing right and a positive one means facing left; FixedUpdate
        // uses the same convention.
        if (isMoveRight) {
            transform.localScale = new Vector2(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
        } else {
            transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x), transform.localScale.y);
        }
    }

    /// <summary>
    /// Only a Move entry is taken; any other stateEnter is ignored and the patrol goes on.
    /// Direction comes from comparing x values: at x=2 with a target of 5 it goes right. At equal x
    /// it picks left, and the first FixedUpdate step lands on the target and restores stateExit at
    /// once.
    /// </summary>
    private void EnterChangeLocalTarget (Vector2 localTarget, EnemyManager.EnemyState stateEnter, EnemyManager.EnemyState stateExit) {
        if (stateEnter == EnemyManager.EnemyState.Move) {
            enemyManager.enemyState = EnemyManager.EnemyState.Move;
            isMoveFollow = true;
            localMoveTarget = localTarget;
            this.stateExit = stateExit;

            if (transform.position.x < localMoveTarget.x) {
                isMoveRight = true;
            } else {
                isMoveRight = false;
            }
        }
    }

    /// <summary>
    /// EnemyMoveLandNoAttack calls this after hitting the player; the sprite flip follows in the
    /// next FixedUpdate while in Move.
    /// </summary>
    public void ChangeDirectionMove () {
        isMoveRight = !isMoveRight;
    }

    protected override void FixedUpdate() {
		if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            if (enemyManager.enemyState == EnemyManager.EnemyState.Move) {
                if (isMoveFollow) {
                    // MoveTowards never overshoots, so the exact equality check below is reached.
                    // With speed 2 and 0.02 s steps the enemy moves 0.04 per step, and the last
                    // step lands exactly on the target x.
                    transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, localMoveTarget.x, speedMove * Time.fixedDeltaTime), transform.position.y);
                    if (transform.position.x == localMoveTarget.x) {
                        isMoveFollow = false;
                        // Hands control back to the state that came with the target.
                        enemyManager.enemyState = stateExit;
                    }
				} else if (isLoop) {
					// A step is taken only while EnemyCheckPointManager's flags show something
					// below and nothing ahead.
					if (enemyCheckPointManager.isCheckDirectionBelow && !enemyCheckPointManager.isCheckDirectionForward) {
						if (isMoveRight) {
							transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, tfLimitRight.position.x, speedMove * Time.fixedDeltaTime), transform.position.y);
							if (transform.position.x == tfLimitRight.position.x) {
								isMoveRight = false;
							}
						} else {
							transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, tfLimitLeft.position.x, speedMove * Time.fixedDeltaTime), transform.position.y);
							if (transform.position.x == tfLimitLeft.position.x) {
								isMoveRight = true;
							}
						}
					} else {
						// Any failed check reverses direction; if the check keeps failing, the
						// direction alternates each step with no movement.
						isMoveRight = !isMoveRight;
					}
				} else {
					// Without isLoop a failed check does nothing, so the enemy stands in Move
					// facing the same way.
					if (enemyCheckPointManager.isCheckDirectionBelow && !enemyCheckPointManager.isCheckDirectionForward) {
						if (isMoveRight) {
							transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, tfLimitRight.position.x, speedMove * Time.fixedDeltaTime), transform.position.y);
							// Idle ends all movement here, since FixedUpdate only acts in Move,
							// until something such as EnterChangeLocalTarget sets Move again.
							if (transform.position.x == tfLimitRight.position.x) {
								enemyManager.enemyState = EnemyManager.EnemyState.Idle;
							}
						} else {
							transform.position = new Vector2(Mathf.MoveTowards(transform.position.x, tfLimitLeft.position.x, speedMove * Time.fixedDeltaTime), transform.position.y);
							if (transform.position.x == tfLimitLeft.position.x) {
								enemyManager.enemyState = EnemyManager.EnemyState.Idle;
							}
						}
					}
				}

				// The scale is written only when its sign disagrees with isMoveRight.
				if (isMoveRight) {
					if (transform.localScale.x == Mathf.Abs(transform.localScale.x)) {
						transform.localScale = new Vector2(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
					}
				} else {
					if (transform.localScale.x == -Mathf.Abs(transform.localScale.x)) {
						transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x), transform.localScale.y);
					}
				}
			}
		}
	}

	/// <summary>
	/// In the editor, draws a one-unit vertical blue line at each assigned limit.
	/// </summary>
	protected override void OnDrawGizmosSelected() {
		Gizmos.color = Color.blue;
		if (tfLimitLeft != null) {
			Gizmos.DrawLine(tfLimitLeft.position, tfLimitLeft.position + Vector3.up);
		}

		if (tfLimitRight != null) {
			Gizmos.DrawLine(tfLimitRight.position, tfLimitRight.position + Vector3.up);
		}
	}
}
