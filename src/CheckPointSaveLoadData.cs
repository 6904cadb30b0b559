/*
 * Turns a 2D trigger into a level checkpoint of one of three kinds, chosen in the inspector; the
 * Start kind reacts to nothing on contact. A Save point, touched during play by the player's
 * character body part, disables its own collider so it fires once, hands itself to
 * GameLevelManager as the current checkpoint and plays a sound. A Finish point switches the game
 * to Result and asks every subscriber of the static finish-condition event whether the level
 * counts as finished. Objects register through AddObjLoad so that LoadObjectCheckPoint can reset
 * them when this checkpoint is reloaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckPointSaveLoadData : MonoBehaviourSample
{
    public enum AttributeChecPoint
    {
        Start,
        Save,
        Finish
    }
    public AttributeChecPoint attributeChecPoint;
    public delegate bool ConditionsFinishGame();
    /// <summary>
    /// Static, so one event is shared by every checkpoint, and each checkpoint's Awake clears it,
    /// dropping any subscription made before that Awake.
    /// </summary>
    public static event ConditionsFinishGame eventConditionsFinishGame;
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCSave;
    private BoxCollider2D boxCollider;
    /// <summary>
    /// Objects reset on reload, in the order added; a duplicate entry is reset twice.
    /// </summary>
    List<IObjectLoadPointSave> listObjLoadContain = new List<IObjectLoadPointSave>();
    protected override void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        eventConditionsFinishGame = null;
    }
    public void AddObjLoad(IObjectLoadPointSave objLoad)
    {
        listObjLoadContain.Add(objLoad);
    }
    public void LoadObjectCheckPoint()
    {
        foreach (IObjectLoadPointSave objLoad in listObjLoadContain)
        {
            objLoad.ResetObject();
        }
    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (attributeChecPoint == AttributeChecPoint.Save)
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
                {
                    // Disabling the collider before anything else keeps a second contact from
                    // saving again.
                    boxCollider.enabled = false;
                    Singleton<GameLevelManager>.instance.UpdateResourceCheckPoint(this);
                    Singleton<SoundManager>.instance.PlaySFX(aCSave);
                }
            }
            else if (attributeChecPoint == AttributeChecPoint.Finish)
            {
                if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
                {
                    // Status becomes Result before the conditions are checked, so the outer
                    // Playing test rejects any later trigger, whatever the outcome.
                    SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Result);
                    boxCollider.enabled = false;
                    if (eventConditionsFinishGame != null)
                    {
                        // With several listeners, every one of them must return true.
                        if (System.Array.TrueForAll(eventConditionsFinishGame.GetInvocationList(), condition => ((ConditionsFinishGame)condition)()))
                        {
                            Singleton<GameLevelManager>.instance.GameFinish();
                        }
                        else
                        {
                            Singleton<GameLevelManager>.instance.GameOver();
                        }
                    }
                    else
                    {
                        // With no subscribers the level always counts as finished.
                        Singleton<GameLevelManager>.instance.GameFinish();
                    }
                }
            }
        }
    }
}
