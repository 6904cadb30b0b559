/*
 * Runs the timed rescue of a tied-up human. A checkpoint trigger calls PlayerStartHelpHuman to
 * switch from Null to Life and zero a countdown, which FixedUpdate advances only during Playing.
 * Each spider-silk hit delivered to ObjectDamage cuts one point of hpCurrent; at zero the human is
 * freed, coins and points are paid and the object is hidden. If the countdown exceeds timeExits
 * first, the death animation plays and GameLevelManager.PlayerDie is called. Freedom is reported
 * to CheckPointSaveLoadData's finish-game check, and ResetObject restores everything after a
 * checkpoint load.
 */
using UnityEngine;

public class HumanAreTiedUp : MonoBehaviourSample, IObjectLoadPointSave, IObjectDamage
{
    [System.Serializable]
    enum HumanState
    {
        Null,
        Life,
        Freedom,
        Die
    }    
    [SerializeField]
    private float hP = 2f;
    [SerializeField]
    private float timeExits = 10f;    
    [SerializeField]
    private DisplayStoryline storylineStartHelpHuman;
    [SerializeField]
    private DisplayStoryline storylineHelpHumanSuccess;
    [SerializeField]
    private HealthManager showHealth;
    [SerializeField]
    private int cointSucceed = 100;
    [SerializeField]
    private int pointSucceed = 100;
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCHelp;
    [SerializeField]
    private AudioClip aCLossDamage;
    [SerializeField]
    private AudioClip aCFunny;
    [SerializeField]
    private AudioClip aCDie;
    private float timeExitsCurrent;
    private float hpCurrent;
    private HumanState humanState;
    private Animator animator;
    protected override void Awake()
    {
        // The Animator sits on this same object and drives the isDie flag.
        animator = GetComponent<Animator>();
    }
    protected override void Start()
    {
        base.Start();
        humanState = HumanState.Null;

        hpCurrent = hP;
        // The player's character collider and this one no longer collide, so the player can walk
        // through.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), Singleton<PlayerManager>.instance.objCharacter.GetComponent<Collider2D>(), true);

        // Registers the check used by the save and load system, which returns true only once the
        // human is free.
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;
    }

    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (humanState == HumanState.Freedom)
        {
            return true;
        }
        return false;
    }
    public void ResetObject()
    {
        // Reactivation is needed because success hides the object. timeExitsCurrent is zeroed
        // later by PlayerStartHelpHuman.
        gameObject.SetActive(true);
        humanState = HumanState.Null;
        animator.SetBool("isDie", false);
        hpCurrent = hP;
    }

    public void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        // Hits are ignored before the rescue starts and after it ends. Only the player's spider
        // silk counts, and the damage value is unused.
        if(humanState == HumanState.Life)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
            {
                // Exactly one point per hit, so with hP 2 the sequence is 2, then 1 (damage
                // sound), then 0 (freed).
                hpCurrent--;
                if (hpCurrent <= 0)
                {
                    humanState = HumanState.Freedom;
                    if (storylineHelpHumanSuccess != null)
                    {
                        Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineHelpHumanSuccess);
                    }
                    Singleton<GameLevelManager>.instance.PlusCoin(cointSucceed);
                    Singleton<GameLevelManager>.instance.AddPoint(pointSucceed);
                    Singleton<SoundManager>.instance.PlaySFX(aCFunny);
                    // Deactivation halts FixedUpdate, so a freed human can no longer time out.
                    gameObject.SetActive(false);
                }
                else
                {
                    Singleton<SoundManager>.instance.PlaySFX(aCLossDamage);
                }
            }
        }
    }
    public void PlayerStartHelpHuman()
    {
        humanState = HumanState.Life;
        // Restarts the countdown from zero on every call.
        timeExitsCurrent = 0;
        if(storylineStartHelpHuman != null)
        {
            Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineStartHelpHuman);
        }
        Singleton<SoundManager>.instance.PlaySFX(aCHelp);
    }
    protected override void FixedUpdate()
    {
        // Pausing on non-Playing status keeps storyline screens from consuming the rescue time.
        if(GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if(humanState == HumanState.Life)
            {
                timeExitsCurrent += Time.fixedDeltaTime;
                if(showHealth != null)
                {
                    // HealthManager turns these into the remaining fraction for the bar.
                    showHealth.UpdateHealth(timeExitsCurrent , timeExits);
                }
                if(timeExitsCurrent > timeExits)
                {
                    // Leaving Life stops the countdown and blocks further hits, so PlayerDie runs
                    // once per attempt.
                    humanState = HumanState.Die;
                    animator.SetBool("isDie", true);
                    Singleton<SoundManager>.instance.PlaySFX(aCDie);
                    Singleton<GameLevelManager>.instance.PlayerDie();
                }
            }
        }
    }
}
