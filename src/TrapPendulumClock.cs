/*
 * Swings an object about its local z axis between minus and plus angleRotation degrees, at
 * speedRotation degrees per second during play. Contact with the player's body deals damage with a
 * fixed downward push of force 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapPendulumClock : TrapManager {
    #region Variables
    [SerializeField]
    private float damage;

    [SerializeField]
    private float speedRotation;

    [SerializeField]
    private float angleRotation;

    private bool isMoveRight;

    #endregion
    #region Built-in Methods
    protected override void Start() {
        base.Start();
        // Negative inspector values become positive, so the swing limits stay symmetric about
        // zero.
        angleRotation = Mathf.Abs(angleRotation);
    }

    protected override void FixedUpdate() {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            if (isMoveRight == true) {
                transform.localEulerAngles += new Vector3(0, 0, Time.fixedDeltaTime * speedRotation);
                // Unity reports local angles in the range 0 to 360, so a tilt left of zero reads
                // above 180. For example, with angleRotation 30, a tilt of −10 reads as 350. Once
                // the swing crosses zero, the reading falls below 180 and the plain check applies.
                if (transform.localEulerAngles.z > 180) {
                    if (transform.localEulerAngles.z > 360 + angleRotation) {
                        isMoveRight = false;
                    }
                } else if (transform.localEulerAngles.z > angleRotation) {
                    isMoveRight = false;
                }
            } else {
                transform.localEulerAngles -= new Vector3(0, 0, Time.fixedDeltaTime * speedRotation);
                if (transform.localEulerAngles.z > 180) {
                    // On the left side the limit reads as 360 minus angleRotation, for example 330
                    // for 30.
                    if (transform.localEulerAngles.z < 360 - angleRotation) {
                        isMoveRight = true;
                    }
                } else if (transform.localEulerAngles.z < -angleRotation) {
                    isMoveRight = true;
                }
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision) {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character) {
            collision.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, Vector2.down, 100);
        }
    }
    #endregion
}
