/*
 * Runs a projectile that travels in a fixed direction and is deactivated when it hits the player,
 * touches the floor or exceeds its lifetime. AddProperty sets the damage, speed, direction and
 * knockback force. FixedUpdate moves the projectile and counts time only while playing. Translate
 * moves it in its own local axes, so the direction is rotated by any rotation the projectile
 * carries.
 */
using UnityEngine;

public class BulletBossJoker : MonoBehaviourSample
{
    [SerializeField]
    float timeExits = 5;

    float damage;
    float speedMove;
    float forceAction;
    Vector2 direction;
    float timeExitsCurrent;

    public void AddProperty(float damage, float speedMove, Vector2 direction, float forceAction)
    {
        this.damage = damage;
        this.speedMove = speedMove;
        this.direction = direction;
        this.forceAction = forceAction;
    }

    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            // The travel speed is speedMove units per second along the direction vector, scaled by
            // that vector's length.
            transform.Translate(direction * Time.fixedDeltaTime * speedMove);
            timeExitsCurrent += Time.fixedDeltaTime;
            if (timeExitsCurrent > timeExits)
            {
                gameObject.SetActive(false);
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject)== PlayerManager.BodyParts.Character)
        {
            // The player is damaged with a zero direction and zero force, so this hit carries no
            // knockback.
            collision.GetComponent<IObjectDamage>().ObjectDamage(gameObject,damage,Vector2.zero,0);
            gameObject.SetActive(false);
        }

        // Any floor contact removes the projectile, separately from the player check above.
        if (collision.gameObject.layer == Singleton<LayerManager>.instance.iLayerFloor)
        {
            gameObject.SetActive(false);
        }
    }
}
