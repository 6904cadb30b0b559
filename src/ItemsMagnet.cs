/*
 * A magnet pickup. When the player's Character part touches it during play, it hands time and
 * radiusEffect to the player property's magnet start, deactivates itself and plays its sound.
 */
using UnityEngine;

public class ItemsMagnet : MonoBehaviourSample
{
    [SerializeField]
    private float time;
    [SerializeField]
    private float radiusEffect;

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCEatMagnet;

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                // Deactivating first does not cut this call short, so the effect start and the
                // sound still run.
                gameObject.SetActive(false);
                Singleton<PlayerManager>.instance.playerProperty.StartEffectItemsMagnet(time, radiusEffect);

                Singleton<SoundManager>.instance.PlaySFX(aCEatMagnet);
            }
        }
    }
}
