/*
 * Spins a hazard about its own centre at speedRotation degrees per second during play. For every
 * physics step the player's body stays in its trigger, it deals damage and pushes the player
 * directly away from the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapRotationCenterPoint : TrapManager {
    #region Variables
    [SerializeField]
    private float damageColision;

    [SerializeField]
    private float forcePushOut;

    [SerializeField]
    private float speedRotation = 50;
    #endregion
    #region Built-in Methods
    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            // For example, speedRotation 50 with a fixedDeltaTime of 0.02 turns it 1 degree per
            // step.
            transform.eulerAngles += new Vector3(0, 0, Time.fixedDeltaTime * speedRotation);
        }
    }

    protected override void OnTriggerStay2D(Collider2D collision) {
        base.OnTriggerEnter2D(collision);
        // This runs on every step of contact, so the damage repeats while the player stays inside.
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character
            && collision.GetComponent<IObjectDamage>() != null) {
            // Points from the centre toward the player, so the push is outward.
            var directionAction = (collision.transform.position - transform.position).normalized;
            collision.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageColision, directionAction, forcePushOut);
        }
    }
    #endregion
}
