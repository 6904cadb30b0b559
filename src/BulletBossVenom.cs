/*
 * Moves an enemy bullet in a straight line and removes it once it is more than lengthMax from
 * where it was fired. AttackBullet copies the shot settings and records the start point, and
 * FixedUpdate then moves the bullet.
 */
using UnityEngine;

public class BulletBossVenom : BulletEnemyManager
{
    [SerializeField] private float lengthMax = 10;
    private Vector2 localEntry;
    public override void AttackBullet(Vector2 directionMove, Vector2 localTarget, float speedMove, float damage , float forceCollision)
    {
        this.damage = damage;
        this.forceCollision = forceCollision;
        this.speedMove = speedMove;
        this.directionMove = directionMove;
        this.localTarget = localTarget;
        localEntry = transform.position;
    }
    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            // Translate defaults to local space, so directionMove is applied relative to the
            // bullet's rotation.
            transform.Translate(directionMove * Time.fixedDeltaTime * speedMove);
            if(Vector2.Distance(transform.position, localEntry) > lengthMax)
            {
                BulletDestroy();
            }    
        }   
    }    
   
}
