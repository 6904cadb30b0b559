/*
 * Runs the lizardman boss's projectile: it travels in a straight line and is removed after
 * covering lengthMax units from where it was fired. AttackBullet stores the shot values and
 * records the start position. FixedUpdate then moves it each step while playing. Because the boss
 * spawns it with identity rotation, the local translation matches world direction.
 */
using UnityEngine;

public class BullletBossLizardman : BulletEnemyManager
{
    [SerializeField]float lengthMax = 10;

    Vector2 localEntry;

    public override void AttackBullet(Vector2 directionMove, Vector2 localTarget,float speedMove, float damage, float forceCollision)
    {
        this.damage = damage;
        this.forceCollision = forceCollision;
        this.speedMove = speedMove;
        this.directionMove =directionMove;
        this.localTarget = localTarget;

        // The start position must be recorded here, at firing time, for the range check below.
        localEntry = transform.position;
    }

    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            transform.Translate(directionMove * Time.fixedDeltaTime * speedMove);

            // Squared distance against lengthMax squared: removed once it has flown lengthMax.
            if (Vector2.SqrMagnitude((Vector2)transform.position-localEntry)> lengthMax*lengthMax)
            {
                BulletDestroy();
            }
        }
    }
}
