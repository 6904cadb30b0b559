/*
 * Runs a timed rescue in which this object is the captor walking away with an old man. Once
 * PlayerStartHelpOldman sets Life, each Playing FixedUpdate moves it along its own right axis at
 * speedMove, pins the old man to pointOldman and advances the countdown. Spider-silk hits through
 * ObjectDamage each remove one hit point; reaching zero frees him, pays coins and points and hides
 * both objects. If the countdown passes timeExits first, the captor disappears, the old man plays
 * his death animation and GameLevelManager.PlayerDie is called. Awake records both starting
 * positions so ResetObject can put them back.
 */
using UnityEngine;

public class OldmanArrestedByEnemy : MonoBehaviourSample, IObjectLoadPointSave , IObjectDamage
{
    [System.Serializable]
    public enum OldmanState
    {
        Null,
        Life,
        Freedom,
        Die
    }    
    [SerializeField]
    private float timeExits = 10f;
    [SerializeField]
    private float speedMove = 0.5f;
    [SerializeField]
    private float hP;
    [SerializeField]
    private DisplayStoryline storylineStartHelpOldman;
    [SerializeField]
    private DisplayStoryline storylineHelpOldmanSuccess;
    [SerializeField]
    private HealthManager showHealth;
    [SerializeField]
    private int cointSucceed = 10;
    [SerializeField]
    private int pointSucceed = 10;
    [Space]
    [SerializeField]
    private Transform pointOldman;
    [SerializeField]
    private Transform objOldman;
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
    /// <summary>
    /// Starting positions captured in Awake, before anything moves, and restored by ResetObject.
    /// </summary>
    private Vector2 localOldmanEntry;
    private Vector2 localEnemyEntry;
    private OldmanState oldmanState;
    private Animator animatorOldman;
    private Animator animatorEnemy;
    protected override void Awake()
    {
        // The captor's Animator is on this object and the old man's is on objOldman; only the old
        // man's isDie flag is used.
        animatorEnemy = GetComponent<Animator>();
        animatorOldman = objOldman.GetComponent<Animator>();
        localOldmanEntry = objOldman.position;
        localEnemyEntry = transform.position;
    }
    protected override void Start()
    {
        base.Start();
        oldmanState = OldmanState.Null;

        hpCurrent = hP;
        // Ignores collisions between this collider and the player's character collider, so the
        // captor does not block the player.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), Singleton<PlayerManager>.instance.objCharacter.GetComponent<Collider2D>(), true);
        // Adds this rescue to the finish-game conditions, which are satisfied only in Freedom.
        CheckPointSaveLoadData.eventConditionsFinishGame += CheckPointSaveLoadData_eventConditionsFinishGame;
    }

    private bool CheckPointSaveLoadData_eventConditionsFinishGame()
    {
        if (oldmanState == OldmanState.Freedom)
        {
            return true;
        }
        return false;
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

    public void ResetObject()
    {
        // Both objects are reactivated because success hides both and failure hides the captor.
        objOldman.gameObject.SetActive(true);
        gameObject.SetActive(true);
        oldmanState = OldmanState.Null;
        hpCurrent = hP;
        animatorOldman.SetBool("isDie", false);
        // Puts both back where Awake found them, undoing the walk made during Life.
        objOldman.position = localOldmanEntry;
        transform.position = localEnemyEntry;
    }

    public void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        // Only silk hits during Life count; the damage, direction and force arguments are unused.
        if(oldmanState == OldmanState.Life)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
            {
                // One point per hit; for example, hP 3 plays the damage sound twice and frees him
                // on the third hit.
                hpCurrent--;
                if (hpCurrent <= 0)
                {                    
                    oldmanState = OldmanState.Freedom;
                    if (storylineHelpOldmanSuccess != null)
                    {
                        Singleton<DisplayGameLevelManager>.instance.displayStorylineManager.ShowDisplayStoryline(storylineHelpOldmanSuccess);
                    }
                    Singleton<GameLevelManager>.instance.PlusCoin(cointSucceed);
                    Singleton<GameLevelManager>.instance.AddPoint(pointSucceed);
                    objOldman.gameObject.SetActive(false);
                    // Deactivating the captor stops FixedUpdate, so the countdown cannot fail a
                    // finished rescue.
                    gameObject.SetActive(false);
                    Singleton<SoundManager>.instance.PlaySFX(aCFunny);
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
        if(GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if(oldmanState == OldmanState.Life)
            {                
                // Translate defaults to local space, so a rotated captor walks along its rotated
                // right axis.
                transform.Translate(Vector2.right * Time.fixedDeltaTime * speedMove);
                timeExitsCurrent += Time.fixedDeltaTime;
                if (showHealth != null)
                {
                    showHealth.UpdateHealth(timeExitsCurrent, timeExits);
                }
                // Set after the move each step, so the old man stays on pointOldman wherever it
                // is.
                objOldman.position = pointOldman.position;
                if (timeExitsCurrent > timeExits)
                {
                    oldmanState = OldmanState.Die;
                    // Only the captor is hidden on failure, and this also stops its FixedUpdate;
                    // the old man stays visible to play his death animation.
                    gameObject.SetActive(false);
                    animatorOldman.SetBool("isDie", true);
                    Singleton<SoundManager>.instance.PlaySFX(aCDie);
                    Singleton<GameLevelManager>.instance.PlayerDie();
                }
            }
        }
    }
}
