/*
 * Ends the player's silk shot as soon as the player's silk body part enters this trigger.
 */
using UnityEngine;

public class TrapWallcanNotCling : MonoBehaviourSample
{
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if(PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.SpriderSilk)
        {
            Singleton<PlayerManager>.instance.spiderSilk.EndEventShootSpriderSilk();
        }    
    }
}
