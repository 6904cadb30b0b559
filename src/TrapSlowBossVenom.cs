/*
 * Changes the player's move speed rate and jump rate while the player's character is inside this
 * trigger, using rateSpeed and rateJump within -1 to 2.
 */
using UnityEngine;

public class TrapSlowBossVenom : MonoBehaviourSample
{
    [Header("Trap giam toc do hoac tang toc do cao nhay cua player")]
    [Range(-1,2)][SerializeField] private float rateSpeed = -0.2f;
    [Range(-1, 2)][SerializeField] private float rateJump = -0.2f;
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if(PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            // This trap's GameObject is passed to both the start and stop calls, so leaving the
            // trigger stops the changes that this same trap started.
            Singleton<PlayerManager>.instance.playerProperty.StartChangeRateSpeedMove(gameObject, rateSpeed);
            Singleton<PlayerManager>.instance.playerProperty.StartChangeRateSpeedJump(gameObject, rateJump);
        }    
    }
    protected override void OnTriggerExit2D(Collider2D collision)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            Singleton<PlayerManager>.instance.playerProperty.StopChangeRateSpeedMove(gameObject);
            Singleton<PlayerManager>.instance.playerProperty.StopChangeRateJump(gameObject);
        }
    }

}
