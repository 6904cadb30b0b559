using UnityEngine;

/// <summary>
/// Scene-wide access to the player state machine; PlayerAction and PlayerCheckPointManager read and
/// write playerState through it.
/// </summary>
public class PlayerManager : Singleton<PlayerManager>
{
    /// <summary>
    /// Player body parts.
    /// </summary>
    public enum BodyParts
    {
        Null,
        Character,
        SpriderSilk
    }

    /// <summary>
    /// Player state.
    /// </summary>
    public enum PlayerState
    {
        Idle,
        Run,
        Jump,
        JumpRun,
        HangSilk,
        LoseControl,
        Died
    }
    /// <summary>
    /// The object character.
    /// </summary>
    public GameObject objCharacter;
    /// <summary>
    /// The spider silk.
    /// </summary>
    public SpiderSilk spiderSilk;

    /// <summary>
    /// Gets or sets the state of the player.
    /// </summary>
    /// <value>The state of the player.</value>
    public PlayerState playerState { get; set; }
    /// <summary>
    /// Trasform player.
    /// </summary>
    public Transform tfPlayer { get; private set; }
    /// <summary>
    /// Player's property.
    /// </summary>
    public PlayerProperty playerProperty { get; private set; }
    /// <summary>
    /// Player's action
    /// </summary>
    /// <value>The player action.</value>
    public PlayerAction playerAction { get; private set; }
    // awake is called before start.
    protected override void Awake()
    {
        base.Awake();
        // Runs in Awake so tfPlayer, playerProperty and playerAction are set before any Start uses
        // them.
        UpdateAttributePlayer(objCharacter);
    }

    /// <summary>
    /// Update the attribute player.
    /// </summary>
    /// <param name="objPlayerSelection">Object player selection.</param>
    public void UpdateAttributePlayer(GameObject objPlayerSelection)
    {
        // Call again after swapping the character object, or the cached references will point at
        // the old one.
        tfPlayer = objPlayerSelection.transform;
        playerProperty = objPlayerSelection.GetComponent<PlayerProperty>();
        playerAction = objPlayerSelection.GetComponent<PlayerAction>();
    }

    /// <summary>
    /// Set parent for player transform.
    /// </summary>
    /// <param name="tfPlayer">Tf player.</param>
    public void SetParent(Transform tfPlayer)
    {
        tfPlayer.SetParent(transform);
    }

    /// <summary>
    /// Play reset.
    /// </summary>
    public void PlayReset()
    {
        playerProperty.ResetPlayer();
        playerAction.ResetPlayer();
        playerState = PlayerState.Idle;
        spiderSilk.EndEventShootSpriderSilk();
    }

    /// <summary>
    /// Check body part player collision.
    /// </summary>
    /// <returns>The body part player collision.</returns>
    /// <param name="objCheck">Object check.</param>
    public static BodyParts CheckBodyPartPlayerCollision(GameObject objCheck)
    {
        if (objCheck.layer == Singleton<LayerManager>.instance.iLayerPlayer)
        {
            // Any other object on the player layer counts as the silk.
            if (objCheck.CompareTag("Character"))
            {
                return BodyParts.Character;
            }
            else
            {
                return BodyParts.SpriderSilk;
            }
        }
        else
        {
            return BodyParts.Null;
        }
    }

    /// <summary>
    /// Player lose control.
    /// </summary>
    public void PlayerLoseControl()
    {
        playerAction.ResetPlayer();
        // Idle is set before ending the silk, so that silk code does not see HangSilk; then
        // control is locked.
        playerState = PlayerState.Idle;
        spiderSilk.EndEventShootSpriderSilk();
        playerState = PlayerState.LoseControl;
    }

    /// <summary>
    /// Player end lose control.
    /// </summary>
    public void PlayerEndLoseControl()
    {
        // Control always comes back as Idle, whether the hero is grounded or not; Update corrects
        // it if airborne.
        playerState = PlayerState.Idle;
    }
}
