/*
 * Runs a rescue challenge. PlayerStartHelpOldman moves the state to Life and starts a countdown,
 * and each StoneBreak call reduces the stone count taken at Start. Breaking the last stone sets
 * Freedom, pays coins and points and deactivates the object. If the countdown passes timeExits
 * while still in Life, the state becomes Die and the level is told the player died. ResetObject
 * restores Null and the full stone count.
 */
using UnityEngine;

public class OldmanPressedStone : MonoBehaviourSample, IObjectLoadPointSave
{
    [SerializeField]
    private DisplayStoryline storylineStartHelpOldman;
    [SerializeField]
    private DisplayStoryline storylineHelpOldmanSuccess;
    [SerializeField]
    private Transform listStone;
    [SerializeField]
    private float timeExits = 10;
    [Space]
    [SerializeField]
    private HealthManager showHealth;
    [SerializeField]
    private int cointSucceed = 10;
    [SerializeField]
    private int pointSucceed = 10;

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCHelp;
    [SerializeField]
    private AudioClip aCTileBroken;
    [SerializeField]
    private AudioClip aCFunny;
    [SerializeField]
    private AudioClip aCDie;

    /// <summary>
    /// Total stones found at Start and the number still unbroken.
    /// </summary>
    private float numberStone;
    private float numberStoneCurrent;

    private float timeExitsCurrent;

    private Animator animator;

    public OldmanState oldmanState { get; private set; }

    #region MonoBehaviourSample
    protected override void Awake()
    {
        animator = GetComponent<Animator>();
    }

    protected override void Start()
    {
        base.Start();

        oldmanState = OldmanState.Null;

        // Stops physics contact between this object's collider and the player character's
        // collider.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), Singleton<PlayerManager>.instance.objCharacter.GetComponent<Collider2D>(), true);

        // Supplies a finish-game condition that reports true only once the old man is freed.
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;

        numberStone = 0;
        // GetComponentsInChildren without arguments skips inactive objects, so only stones active
        // at Start are counted, including any on listStone itself.
        foreach (StonePressedOldman stone in listStone.GetComponentsInChildren<StonePressedOldman>())
        {
            numberStone += 1;
        }
        numberStoneCurrent = numberStone;
    }

    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (oldmanState == OldmanState.Freedom)
            return true;

        return false;
    }

    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && oldmanState == OldmanState.Life)
        {
            timeExitsCurrent += Time.fixedDeltaTime;
            if (showHealth != null)
            {
                // Receives the elapsed time and the limit on every step while the countdown runs.
                showHealth.UpdateHealth(timeExitsCurrent, timeExits);
            }
            // The check is strictly greater, so with timeExits 10 and a 0.02 step the player has
            // 500 steps, and the state leaves Life on the 501st.
            if (timeExitsCurrent > timeExits)
            {
                oldmanState = OldmanState.Die;
                animator.SetBool("isDie", true);
                Singleton<SoundManager>.instance.PlaySFX(aCDie);
                Singleton<GameLevelManager>.instance.PlayerDie();
            }
        }
    }
    #endregion

    public void ResetObject()
    {
        // Elapsed time is left as is, and PlayerStartHelpOldman zeroes it when the next attempt
        // begins.
        gameObject.SetActive(true);
        oldmanState = OldmanState.Null;
        animator.SetBool("isDie", false);
        numberStoneCurrent = numberStone;
    }

    public void PlayerStartHelpOldman()
    {
        oldmanState = OldmanState.Life;
        timeExitsCurrent = 0;

        if (storylineStartHelpOldman != null)
        {
            Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineStartHelpOldman);
        }

        Singleton<SoundManager>.instance.PlaySFX(aCHelp);
    }

    /// <summary>
    /// No state check is made here, because the stones call this only while the state is Life. With
    /// 3 stones, the first two calls play the tile sound and the third frees the old man.
    /// </summary>
    public void StoneBreak()
    {
        numberStoneCurrent -= 1;
        // Using <= means that with zero counted stones, the first call already frees him.
        if (numberStoneCurrent <= 0)
        {
            oldmanState = OldmanState.Freedom;

            if (storylineHelpOldmanSuccess != null)
            {
                Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineHelpOldmanSuccess);
            }

            Singleton<GameLevelManager>.instance.PlusCoin(cointSucceed);
            Singleton<GameLevelManager>.instance.AddPoint(pointSucceed);

            // Deactivating stops the countdown in FixedUpdate until ResetObject reactivates the
            // object.
            gameObject.SetActive(false);

            Singleton<SoundManager>.instance.PlaySFX(aCFunny);
        }
        else
        {
            Singleton<SoundManager>.instance.PlaySFX(aCTileBroken);
        }
    }

    [System.Serializable]
    public enum OldmanState
    {
        Null = 0,
        Life = 1,
        Freedom = 2,
        Die = 3,
    }
}
