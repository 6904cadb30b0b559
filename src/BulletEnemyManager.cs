/*
 * Base for enemy projectiles. AttackBullet stores the launch values that subclasses move by. On a
 * hit with the player's Character part it applies damage pushing away from the bullet's side, then
 * destroys the bullet. A non-trigger floor or trap collider ends it through the overridable
 * BulletDestroy. A separate timer destroys a bullet after more than 10 seconds of Playing time.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class BulletEnemyManager : MonoBehaviourSample {
    protected float damage;
    protected float forceCollision;
    protected float speedMove;
    protected Vector2 directionMove;
    protected Vector2 localTarget;

    private float timeDestroyCurrent = 0f;

    /// <summary>
    /// Call this after spawning; until then damage, speed and both vectors are zero.
    /// </summary>
    public virtual void AttackBullet (Vector2 directionMove, Vector2 localTarget, float speedMove, float damage, float forceCollision) {
        this.damage = damage;
        this.forceCollision = forceCollision;
        this.speedMove = speedMove;
        this.directionMove = directionMove;
        this.localTarget = localTarget;
    }

    protected override void Update() {
        base.Update();

        if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            timeDestroyCurrent = timeDestroyCurrent + Time.deltaTime;

            // Fallback lifetime counted with deltaTime in Update, apart from any shorter subclass
            // timer.
            if (timeDestroyCurrent > 10) {
                Destroy(base.gameObject);
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision) {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character) {
            // The push points away from the bullet: a bullet to the right of the player pushes it
            // left.
            if (transform.position.x > collision.transform.position.x) {
                collision.GetComponent<IObjectDamage>().ObjectDamage(base.gameObject, damage, Vector2.left, forceCollision);
            } else {
                collision.GetComponent<IObjectDamage>().ObjectDamage(base.gameObject, damage, Vector2.right, forceCollision);
            }

            // Destroy takes effect at the end of the frame, so the floor and trap check below
            // still runs for this collider.
            Destroy(base.gameObject);
        }

        // Solid floor and trap colliders stop the bullet; trigger ones let it through.
        if (collision.gameObject.layer == LayerManager.instance.iLayerFloor || collision.gameObject.layer == LayerManager.instance.iLayerTrap) {
            if (!collision.isTrigger) {
                BulletDestroy();
            }
        }
    }

    /// <summary>
    /// Subclasses override this to change how a bullet ends; the player-hit path above calls
    /// Destroy directly instead.
    /// </summary>
    protected virtual void BulletDestroy() {
        Destroy(base.gameObject);
    }
}
