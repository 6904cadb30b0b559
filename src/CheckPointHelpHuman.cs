/*
 * Acts as the entry zone for the tied-up human rescue. Once the player's Character body part
 * touches it during Playing, with the player not in the Died state, it calls PlayerStartHelpHuman
 * and disables its box collider.
 */
using UnityEngine;

public class CheckPointHelpHuman : MonoBehaviourSample , IObjectLoadPointSave
{
    [SerializeField]
    private HumanAreTiedUp humanAreTiedUp;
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
            if(Singleton<PlayerManager>.instance.playerState != PlayerManager.PlayerState.Died)
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
                {
                    humanAreTiedUp.PlayerStartHelpHuman();
                    // Prevents a second call from restarting the countdown at zero while the
                    // rescue is running. ResetObject restores the collider after a checkpoint
                    // load.
                    boxCollider.enabled = false;
                }
            }
        }
    }
}
