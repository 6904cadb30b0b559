/*
 * An enemy bullet that flies straight along the direction given to AttackBullet and removes itself
 * after timeLife seconds of Playing time. Hit and fallback cleanup come from the base class.
 */
using UnityEngine;

public class BulletEnemyDirection : BulletEnemyManager {
    #region[Properties]
    [SerializeField]
    private float timeLife = 2f;
    #endregion

    private float timeLifeCurrent = 0f;

    public override void AttackBullet(Vector2 directionMove, Vector2 localTarget, float speedMove, float damage, float forceCollision) {
        base.AttackBullet(directionMove, localTarget, speedMove, damage, forceCollision);

        // Reads the value the base call just stored. A positive x direction gives a negative x
        // scale, the facing convention the enemy walkers also use.
        if (this.directionMove.x > 0) {
            transform.localScale = new Vector2(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
        } else {
            transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x), transform.localScale.y);
        }
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();

        if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            transform.Translate(directionMove * speedMove * Time.fixedDeltaTime);
            timeLifeCurrent = timeLifeCurrent + Time.fixedDeltaTime;

            // Time counts only while Playing, so a paused bullet keeps its remaining life. With
            // timeLife 2 and 0.02 s steps, the bullet ends after roughly 100 steps.
            if (timeLifeCurrent > timeLife) {
                BulletDestroy();
            }
        }
    }
}
