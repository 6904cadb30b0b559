using UnityEngine;
using StateStuff;

/// <summary>
/// Storyline state for GameManager's state machine, created once on first access to instance.
/// Entering raises the static enterState event and leaving raises exitState, each skipped when
/// null. UpdateState is empty, so all storyline behaviour comes from subscribers.
/// </summary>
public class GameStateStoryline : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStateStoryline()
    {
        // Later objects are not registered; _instance stays on the first.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    static private GameStateStoryline _instance = null;
    static public GameStateStoryline instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStateStoryline();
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
