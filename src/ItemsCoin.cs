/*
 * A coin pickup. While the game is Playing and the player's Character body part stays in its
 * trigger, it adds coin to the level total, deactivates itself and plays its sound, which ends the
 * pickup until it is reactivated.
 */
using UnityEngine;

public class ItemsCoin : MonoBehaviourSample
{
    [SerializeField]
    private int coin;

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCEatCoin;

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                Singleton<GameLevelManager>.instance.PlusCoin(coin);
                gameObject.SetActive(false);

                Singleton<SoundManager>.instance.PlaySFX(aCEatCoin);
            }
        }
    }
}
