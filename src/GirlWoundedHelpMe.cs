/*
 * Runs the timed rescue of the wounded girl, who is freed by breaking a separate box instead of by
 * repeated hits. A checkpoint trigger calls PlayerStartHelpGirl to enter Life and start a
 * countdown, which FixedUpdate advances during Playing; if it passes timeExits, the girl dies and
 * GameLevelManager.PlayerDie is called. When the box breaks, BoxBreak sets Freedom and switches
 * the game to Storyline. FixedUpdate then carries objHealth from the box to pointMouthGirl,
 * restores Playing and pays the reward. ResetObject undoes this after a checkpoint load.
 */
using UnityEngine;

public class GirlWoundedHelpMe : MonoBehaviourSample, IObjectLoadPointSave
{
    [System.Serializable]
    public enum GirlState
    {
        Null,
        Life,
        Freedom,
        Die
    }
    [SerializeField]
    private float timeExits = 10;
    [SerializeField]
    private DisplayStoryline storylineStartHelpGirl;
    [SerializeField]
    private DisplayStoryline storylineHelpGirlSuccess;
    [SerializeField]
    private HealthManager showHealth;    
    [SerializeField]
    private int cointSucceed = 100;
    [SerializeField]
    private int pointSucceed = 100;
    /// <summary>
    /// Shown at the broken box and moved to pointMouthGirl during the Storyline phase; it stays
    /// hidden at all other times.
    /// </summary>
    [SerializeField]
    private GameObject objHealth;
    [SerializeField]
    private Transform pointMouthGirl;
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCHelp;
    [SerializeField]
    private AudioClip aCFunny;
    [SerializeField]
    private AudioClip aCDie;
    /// <summary>
    /// Readable from outside so BoxHelpGirlWounded can accept silk hits only while the girl is in
    /// Life.
    /// </summary>
    public GirlState girlState { get; private set; }
    private float timeExitsCurrent;
    private Animator animator;

    protected override void Awake()
    {
        animator = GetComponent<Animator>();
    }
    protected override void Start()
    {
        base.Start();
        girlState = GirlState.Null;
        objHealth.SetActive(false);
        // Stops this object's collider from colliding with the player's character collider.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), Singleton<PlayerManager>.instance.objCharacter.GetComponent<Collider2D>(), true);
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;
    }

    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (girlState == GirlState.Freedom)
        {
            return true;
        }
        return false;
    }

    public void PlayerStartHelpGirl()
    {
        girlState = GirlState.Life;
        // Reset on every call, so a repeated start gives the full timeExits again.
        timeExitsCurrent = 0;
        if (storylineStartHelpGirl != null)
        {
            Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineStartHelpGirl);
        }
        Singleton<SoundManager>.instance.PlaySFX(aCHelp);
    }

    public void BoxBreak(Vector2 localBox)
    {
        objHealth.SetActive(true);
        // Placed at the box before the Storyline phase begins, because FixedUpdate moves it from
        // wherever it currently is.
        objHealth.transform.position = localBox;
        // Freedom stops the countdown branch, and the finish-game handler already returns true
        // from here, before the reward is paid.
        girlState = GirlState.Freedom;
        // Storyline status pauses the Playing branch of FixedUpdate and enables the movement
        // branch below.
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Storyline);
    }

    public void ResetObject()
    {
        gameObject.SetActive(true);
        girlState = GirlState.Null;
        objHealth.SetActive(false);
        animator.SetBool("isDie", false);
    }

    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if(girlState == GirlState.Life)
            {
                timeExitsCurrent += Time.fixedDeltaTime;
                if (showHealth != null)
                {
                    showHealth.UpdateHealth(timeExitsCurrent, timeExits);
                }
                if (timeExitsCurrent > timeExits)
                {
                    girlState = GirlState.Die;
                    animator.SetBool("isDie", true);
                    Singleton<SoundManager>.instance.PlaySFX(aCDie);
                    Singleton<GameLevelManager>.instance.PlayerDie();
                }
            }
        }
        // Only reached after BoxBreak, since Freedom and Storyline are both set there.
        if(GameManager.gameStatus == GameManager.GameStatus.Storyline)
        {
            if(girlState == GirlState.Freedom)
            {                
                // MoveTowards moves at most 5 units per second and never overshoots. For example,
                // a box 2 units from the mouth point is reached in 0.4 s.
                objHealth.transform.position = Vector2.MoveTowards(objHealth.transform.position, pointMouthGirl.position, Time.fixedDeltaTime * 5);
                // MoveTowards returns the target itself once it is within one step, and Unity's
                // Vector2 equality is approximate, so this test does become true.
                if ((Vector2)objHealth.transform.position == (Vector2)pointMouthGirl.position)
                {
                    SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
                    if (storylineHelpGirlSuccess != null)
                    {
                        Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineHelpGirlSuccess);
                    }
                    Singleton<GameLevelManager>.instance.PlusCoin(cointSucceed);
                    Singleton<GameLevelManager>.instance.AddPoint(pointSucceed);
                    objHealth.SetActive(false);
                    // Deactivating the girl stops FixedUpdate, so the reward and sound are applied
                    // once.
                    gameObject.SetActive(false);
                    Singleton<SoundManager>.instance.PlaySFX(aCFunny);
                }                                
            }
        }
    }
}
