using UnityEngine;
using StateStuff;

/// <summary>
/// Result state for GameManager's state machine. Its single shared object comes from the instance
/// getter, which builds it on first use. Entry and exit fire the static enterState and exitState
/// events if anything subscribed, and nothing happens per update.
/// </summary>
public class GameStateResult : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStateResult()
    {
        // A constructor called after the first one leaves _instance unchanged.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    static private GameStateResult _instance = null;
    static public GameStateResult instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStateResult();
            }
            return _instance;        
        }
    }

    public override void EnterState(GameManager _owner)
    {
        if(enterState != null)
        {
            enterState();
        }
    }
    public override void ExitState(GameManager _owner)
    {
        if (exitState != null)
        {
            exitState();
        }
    }
    public override void UpdateState(GameManager _owner)
    {
      

    }

}
