/*
 * Loading state for GameManager's state machine, kept as one lazily created shared object. It does
 * no work itself: entering or leaving the state only raises the static enterState or exitState
 * event, skipping it when nobody has subscribed, so screens hook in by subscribing.
 */
using UnityEngine;
using StateStuff;

public class GameStateLoading : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStateLoading()
    {
        // Later constructions keep the first object as the shared instance.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    static private GameStateLoading _instance = null;
    static public GameStateLoading instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStateLoading();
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
