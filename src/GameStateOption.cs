/*
 * Options state for GameManager's state machine. One shared object is created on first access
 * through instance. Entering and leaving raise the static enterState and exitState events when
 * subscribed, and per-frame updates do nothing.
 */
using UnityEngine;
using StateStuff;

public class GameStateOption : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStateOption()
    {
        // Any later construction leaves _instance pointing at the first object, so instance keeps
        // returning the same state.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    static private GameStateOption _instance = null;
    static public GameStateOption instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStateOption();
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
