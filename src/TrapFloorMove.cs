/*
 * Moves a platform back and forth between two limit transforms while the game is playing. The
 * direction flips only when MoveTowards lands exactly on a limit, which it does because it never
 * passes its target. When the collision base reports a below contact with the player's body, the
 * player is parented to the platform so they travel with it. On exit, their parenting is handed
 * back to PlayerManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapFloorMove : CollisionObject {
    #region Variables
    [SerializeField]
    private float speedMove;

    [SerializeField]
    private Transform tfLimitLeft;

    [SerializeField]
    private Transform tfLimitRight;

    /// <summary>
    /// Defaults to false, so the first leg heads for the left limit.
    /// </summary>
    private bool isMoveRight;
    #endregion
    protected override void FixedUpdate() {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            if (isMoveRight == true) {
                transform.position = Vector3.MoveTowards(transform.position, tfLimitRight.position, speedMove * Time.fixedDeltaTime);
                if (transform.position == tfLimitRight.position) {
                    isMoveRight = false;
                }
            } else {
                transform.position = Vector3.MoveTowards(transform.position, tfLimitLeft.position, speedMove * Time.fixedDeltaTime);
                if (transform.position == tfLimitLeft.position) {
                    isMoveRight = true;
                }
            }
        }
    }

    public override void OnCollisionBelowEnter(GameObject objCollision, float damage) {
        base.OnCollisionBelowEnter(objCollision, damage);
        if (PlayerManager.CheckBodyPartPlayerCollision(objCollision) == PlayerManager.BodyParts.Character) {
            objCollision.transform.parent = transform;
        }
    }

    public override void OnCollisionBelowExit(GameObject objCollision, float damage) {
        base.OnCollisionBelowExit(objCollision, damage);
        if (PlayerManager.CheckBodyPartPlayerCollision(objCollision) == PlayerManager.BodyParts.Character) {
            PlayerManager.instance.SetParent(objCollision.transform);
        }
    }
}
