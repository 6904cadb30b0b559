/*
 * Main-menu state for GameManager's state machine. The instance getter creates the single shared
 * object on first use. EnterState and ExitState forward to the static enterState and exitState
 * events when handlers exist, and UpdateState is empty, so menu behaviour lives entirely in
 * subscribers.
 */
using UnityEngine;
using StateStuff;

public class GameStateMenuGame : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStateMenuGame()
    {
        // Only the first object built becomes _instance.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    static private GameStateMenuGame _instance = null;
    static public GameStateMenuGame instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStateMenuGame();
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
