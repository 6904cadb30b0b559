/*
 * Plays acCollision when the player's character body part hits it while the game is Playing; it
 * has no other effect.
 */
using UnityEngine;

public class TrapTrafficLight : MonoBehaviourSample
{
    [SerializeField] private AudioClip acCollision;

    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        if(PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character && GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            SoundManager.instance.PlaySFX(acCollision);
        }
    }
}
