/*
 * An energy pickup. When the player's Character part is in its trigger during play, it passes
 * timeEffect to the player property's energy-effect start, then deactivates itself and plays its
 * sound.
 */
using UnityEngine;

public class ItemsEnergy : MonoBehaviourSample
{
    [SerializeField]
    private float timeEffect;

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCEatEnergy;

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                Singleton<PlayerManager>.instance.playerProperty.StartEffectItemsEnergy(timeEffect);
                gameObject.SetActive(false);

                Singleton<SoundManager>.instance.PlaySFX(aCEatEnergy);
            }
        }
    }
}
