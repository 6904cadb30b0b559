/*
 * Shuttles an object between a left and a right limit transform at speedMove units per second
 * while the game is playing, with no collision handling of its own. It starts heading left,
 * because isMoveRight defaults to false, and it turns only when it lands exactly on a limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapFlyMove : MonoBehaviourSample {
    #region Variables
    [SerializeField]
    private float speedMove;

    [SerializeField]
    private Transform tfLimitLeft;

    [SerializeField]
    private Transform tfLimitRight;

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
}
