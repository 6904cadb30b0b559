/*
 * Runs the timed rescue of the locked-up children. A checkpoint trigger calls
 * PlayerStartHelpChildren to move the state from Null to Life and start a countdown, which
 * FixedUpdate advances only while the game is Playing. Each spider-silk hit arriving through
 * ObjectDamage removes one point of hpCurrent. Reaching zero frees the children, pays coins and
 * points and hides the object, while letting the countdown pass timeExits plays the death
 * animation and calls GameLevelManager.PlayerDie. The object reports Freedom to
 * CheckPointSaveLoadData's finish-game check, and ResetObject restores the start state after a
 * checkpoint load.
 */
using UnityEngine;

public class ChildrenLockedUp : MonoBehaviourSample, IObjectLoadPointSave, IObjectDamage
{
    [System.Serializable]
    public enum ChildrentState
    {
        Null,
        Life,
        Freedom,
        Die
    }
    [SerializeField]
    private float timeExits = 10;
    [SerializeField]
    private float hP;
    [SerializeField]
    private DisplayStoryline storylineStartHelpChildren;
    [SerializeField]
    private DisplayStoryline storylineHelpChildrenSuccess;
    [SerializeField]
    private HealthManager showHealth;
    [SerializeField]
    private int cointSucceed = 10;
    [SerializeField]
    private int pointSucceed = 10;
    [Space]
    [SerializeField]
    private GameObject objCharacter;
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCHelp;
    [SerializeField]
    private AudioClip aCLossDamage;
    [SerializeField]
    private AudioClip aCFunny;
    [SerializeField]
    private AudioClip aCDie;
    private float hpCurrent;
    private float timeExitsCurrent;
    private ChildrentState childrentState;
    private Animator animator;

    protected override void Awake()
    {
        // The Animator is taken from the separate character object, not from this one.
        animator = objCharacter.GetComponent<Animator>();
    }
    protected override void Start()
    {
        base.Start();
        childrentState = ChildrentState.Null;

        hpCurrent = hP;
        // Stops this object's collider from physically colliding with the player's character, so
        // the player passes through it.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), Singleton<PlayerManager>.instance.objCharacter.GetComponent<Collider2D>(), true);
        // Lets the save and load system ask whether this rescue is finished. The handler answers
        // true only in the Freedom state.
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;
    }

    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (childrentState == ChildrentState.Freedom)
        {
            return true;
        }
        return false;
    }

    public void PlayerStartHelpChildren()
    {
        childrentState = ChildrentState.Life;
        // Zeroed on every call, so starting again mid-rescue grants the full time again.
        timeExitsCurrent = 0;
        if (storylineStartHelpChildren != null)
        {
            Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineStartHelpChildren);
        }
        Singleton<SoundManager>.instance.PlaySFX(aCHelp);
    }

    public void ResetObject()
    {
        // Reactivation is needed because a successful rescue deactivates the object. The elapsed
        // time is left alone here since PlayerStartHelpChildren zeroes it when the rescue
        // restarts.
        gameObject.SetActive(true);
        childrentState = ChildrentState.Null;
        hpCurrent = hP;
        animator.SetBool("isDie", false);
    }

    public void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        // Hits count only while the rescue runs and only from the player's spider silk; direction
        // and force are unused.
        if(childrentState == ChildrentState.Life)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
            {
                hpCurrent--;
                if (hpCurrent <= 0)
                {                    
                    childrentState = ChildrentState.Freedom;
                    if (storylineHelpChildrenSuccess != null)
                    {
                        Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineHelpChildrenSuccess);
                    }
                    Singleton<GameLevelManager>.instance.PlusCoin(cointSucceed);
                    Singleton<GameLevelManager>.instance.AddPoint(pointSucceed);
                    Singleton<SoundManager>.instance.PlaySFX(aCFunny);
                    // A deactivated object gets no FixedUpdate, so the countdown cannot fail the
                    // rescue after it has succeeded.
                    gameObject.SetActive(false);
                }
                else
                {                    
                    Singleton<SoundManager>.instance.PlaySFX(aCLossDamage);
                }
            }
        }
    }

    protected override void FixedUpdate()
    {
        // The countdown only advances in Playing status, so storyline screens pause it. With
        // timeExits 10 and a 0.02 s fixed step, it fails after roughly 500 steps.
        if(GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if(childrentState == ChildrentState.Life)
            {
                timeExitsCurrent += Time.fixedDeltaTime;
                if(showHealth != null)
                {
                    // Passes elapsed and total time, so the bar shows the remaining share and
                    // shrinks from full to empty.
                    showHealth.UpdateHealth(timeExitsCurrent, timeExits);
                }
                if(timeExitsCurrent > timeExits)
                {
                    // Leaving Life stops the counting and makes later silk hits be ignored, so
                    // PlayerDie is called once per attempt.
                    childrentState = ChildrentState.Die;
                    animator.SetBool("isDie" , true);
                    Singleton<SoundManager>.instance.PlaySFX(aCDie);
                    Singleton<GameLevelManager>.instance.PlayerDie();
                }
            }
        }
    }
}
