/*
 * Pause state used by GameManager's state machine; it holds no data. Transitions are reported
 * through the static enterState and exitState events, each invoked only when non-null, and the
 * shared object is built on the first read of instance.
 */
using UnityEngine;
using StateStuff;

public class GameStatePause : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStatePause()
    {
        // Keeps the first object as _instance; a second one is simply not registered.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    static private GameStatePause _instance = null;
    static public GameStatePause instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStatePause();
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
