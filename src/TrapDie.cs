/*
 * A zone that kills the player's main body for as long as it stays inside.
 */
using UnityEngine;

/// <summary>
/// vung lam player chet ngay
/// </summary>
public class TrapDie : MonoBehaviourSample
{
    protected override void OnTriggerStay2D(Collider2D collision)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            // The large damage drops HP to zero or below; LossHp ignores later calls once the
            // player is Died.
            Singleton<PlayerManager>.instance.playerProperty.LossHp(100000);
        }
    }
}
