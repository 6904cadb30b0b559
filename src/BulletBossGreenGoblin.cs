using UnityEngine;

/// <summary>
/// Bullet that flies straight toward where the player was when it was fired.
/// </summary>
public class BulletBossGreenGoblin : BulletEnemyManager
{
    public override void AttackBullet(Vector2 directionMove, Vector2 localTarget, float speedMove, float damage, float forceCollision)
    {
        base.AttackBullet(directionMove, localTarget, speedMove, damage, forceCollision);

        // Aims from the spawn point to the target. If both are the same point, normalized gives
        // zero and the bullet never moves.
        this.directionMove = (localTarget - (Vector2)transform.position).normalized;
        //hướng của bullet sẽ được set theo vị trí bắt đầu đến vị trí đích

    }


    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            DirectionMove();
        }
    }

    private void DirectionMove()
    {
        // Translate works in local space, so a rotated bullet would move off the aimed direction.
        transform.Translate(directionMove * speedMove * Time.fixedDeltaTime);
    }
}
