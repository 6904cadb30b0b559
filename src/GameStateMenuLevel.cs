/*
 * Lazily created shared state object whose only job is to announce transitions: EnterState raises
 * the static enterState event and ExitState raises exitState, each only if a handler is attached.
 * Static events let subscribers react without a reference to the state or its owner.
 */
using UnityEngine;
using StateStuff;

/// <summary>
/// Singleton state for the level menu, entered by ChangeGameStatus(MenuLevel).
/// </summary>
public class GameStateMenuLevel : State<GameManager>
{
    public delegate void DelegateEnterState();
    public static event DelegateEnterState enterState;

    public delegate void DelegateExitState();
    public static event DelegateExitState exitState;

    public GameStateMenuLevel()
    {
        // A constructor run after _instance is set returns without replacing it, keeping one
        // shared object.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    static private GameStateMenuLevel _instance = null;
    static public GameStateMenuLevel instance
    {
        get
        {
            if (_instance == null)
            {
                new GameStateMenuLevel();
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
