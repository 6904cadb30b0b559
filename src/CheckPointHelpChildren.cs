/*
 * Starts the locked-up children rescue when the player's Character body part enters this trigger
 * while the game is Playing and the player is not in the Died state. It then disables its own box
 * collider.
 */
using UnityEngine;

public class CheckPointHelpChildren : MonoBehaviourSample , IObjectLoadPointSave
{
    [SerializeField]
    private ChildrenLockedUp childrenLockedUp;
    private BoxCollider2D boxCollider;
    protected override void Awake()
    {
        base.Awake();
        boxCollider = GetComponent<BoxCollider2D>();
    }
    public void ResetObject()
    {
        boxCollider.enabled = true;
    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (Singleton<PlayerManager>.instance.playerState != PlayerManager.PlayerState.Died)
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
                {
                    childrenLockedUp.PlayerStartHelpChildren();
                    // Re-entering would otherwise call PlayerStartHelpChildren again and reset the
                    // countdown to zero. ResetObject re-arms the trigger after a checkpoint load.
                    boxCollider.enabled = false;
                }
            }
        }
    }
}
