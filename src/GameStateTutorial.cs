using UnityEngine;
using StateStuff;

/// <summary>
/// Tutorial state for GameManager's state machine, kept as one shared object that instance creates
/// lazily. It forwards transitions to the static enterState and exitState events, invoking each
/// only when handlers exist, and does nothing on update.
/// </summary>
public class GameStateTutorial : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStateTutorial()
    {
        if (_instance != null)
        {
            // Once _instance is set, constructing another object does not replace it, so every
            // read of instance sees the same state.
            return;
        }
        _instance = this;
    }

    static private GameStateTutorial _instance = null;
    static public GameStateTutorial instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStateTutorial();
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
