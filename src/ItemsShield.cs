/*
 * A shield pickup. When the player's Character part is in its trigger during play, it passes
 * timeEffect to the player property's shield start, deactivates itself and plays its sound.
 */
using UnityEngine;

public class ItemsShield : MonoBehaviourSample
{
    [SerializeField] 
    private float timeEffect;

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCEatItemsShield;

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                Singleton<PlayerManager>.instance.playerProperty.StartEffectShield(timeEffect);
                gameObject.SetActive(false);

                Singleton<SoundManager>.instance.PlaySFX(aCEatItemsShield);
            }
        }
    }
}
