/*
 * A healing pickup. When the player's Character part is in its trigger during play, it gives
 * hpRecover to the player property's PlussHp, deactivates itself and plays its sound.
 */
using UnityEngine;

public class ItemsRecoverHp : MonoBehaviourSample
{
    [SerializeField]
    private float hpRecover;

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCEatItemsHp;

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                Singleton<PlayerManager>.instance.playerProperty.PlussHp(hpRecover);
                gameObject.SetActive(false);

                Singleton<SoundManager>.instance.PlaySFX(aCEatItemsHp);
            }
        }
    }
}
