/*
 * Playing state for GameManager's state machine, shared through a lazily created instance. It
 * raises the static enterState event on entry and exitState on exit, guarding each against having
 * no subscribers. UpdateState is empty, so gameplay code reacts only through those events.
 */
using UnityEngine;
using StateStuff;

public class GameStatePlaying : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStatePlaying()
    {
        // Only the first constructed object is stored.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    static private GameStatePlaying _instance = null;
    static public GameStatePlaying instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStatePlaying();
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
