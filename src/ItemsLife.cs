/*
 * A life pickup. When the player's Character part is in its trigger during play, it adds one life
 * to the level, deactivates itself and plays its sound.
 */
using UnityEngine;

public class ItemsLife : MonoBehaviourSample
{
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCEatLife;

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                Singleton<GameLevelManager>.instance.PlussLife(1);
                gameObject.SetActive(false);

                Singleton<SoundManager>.instance.PlaySFX(aCEatLife);
            }
        }
    }
}
