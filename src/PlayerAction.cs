/*
 * Drives the player character from input events and per-frame updates, sharing its state through
 * PlayerManager's playerState. ControlPlayer events set the horizontal input value velocityX and
 * switch states such as Idle, Run, Jump, JumpRun and HangSilk. FixedUpdate asks
 * PlayerCheckPointManager to probe for walls, ceiling and ground, then moves the body. Update
 * reconciles the state with ground contact, and LateUpdate passes the result to the Animator.
 * Damage arrives through ObjectDamage, where subscribers to the static damage event may change or
 * cancel it, and animation events call the sound and silk-pose methods at the end.
 */
using UnityEngine;

/// <summary>
/// Player Action.
/// </summary>
public class PlayerAction : MonoBehaviourSample, IObjectDamage
{
    /// <summary>
    /// Both arguments are passed by ref so a subscriber can rewrite the damage or the source object
    /// before ObjectDamage applies it; setting damage to 0 cancels the hit.
    /// </summary>
    public delegate void PlayerUndergoDamage(ref GameObject objDamage, ref float damage);
    /// <summary>
    /// Event Player Undergo Damage.
    /// </summary>
    public static event PlayerUndergoDamage eventPlayerUndergoDamage;
    /// <summary>
    /// Point Attack Up.
    /// </summary>
    [SerializeField]
    private Transform tfPointAttackUp;
    /// <summary>
    /// Point Attack Down.
    /// </summary>
    [SerializeField]
    private Transform tfPointAttackDown;

    /// <summary>
    /// These clips are played by the animation-event methods at the end of the class, each only
    /// while the game status is Playing.
    /// </summary>
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCPlayerIdle;
    [SerializeField]
    private AudioClip aCPlayerWalk;
    [SerializeField]
    private AudioClip aCPlayerRun;
    [SerializeField]
    private AudioClip aCPlayerJump;
    [SerializeField]
    private AudioClip aCPlayerShootSilkSprider;

    /// <summary>
    /// Player Property.
    /// </summary>
    PlayerProperty playerProperty;
    /// <summary>
    /// PlayerCheck refreshes its wall, ceiling and ground flags in FixedUpdate, and the input
    /// handlers and Update read them.
    /// </summary>
    PlayerCheckPointManager playerCheckPointManager;
    /// <summary>
    /// velocityX is the clamped horizontal input in -1..1, not a physics velocity; velocityY is
    /// only ever 0 on ground or 1 in the air. Both drive movement choices and animator parameters.
    /// </summary>
    float velocityX = 0f, velocityY = 0f;
    Rigidbody2D rig = null;
    Animator animator = null;

    // awake is called before start.
    protected override void Awake()
    {
        base.Awake();
        // All four components come from this GameObject; the handlers below use them without null
        // checks, so they must be present.
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        playerProperty = GetComponent<PlayerProperty>();
        playerCheckPointManager = GetComponent<PlayerCheckPointManager>();
    }
    // start is called before the first update.
    protected override void Start()
    {
        // Resets the shared ControlPlayer before this player subscribes to its events.
        DisplayGameLevelManager.instance.controlPlayer.ResetControl();
        // The static damage event outlives the scene too; a shield still on when the last level
        // ended would otherwise keep absorbing hits in this one.
        eventPlayerUndergoDamage = null;
        // OnDestroy removes the same five handlers that are added here.
        ControlPlayer.eventButtonEventMove += ControlPlayer_eventButtonEventMove;
        ControlPlayer.eventButonEventTap += ControlPlayer_eventButonEventTap;
        ControlPlayer.eventButtonEventLaunchSpiderSilk += ControlPlayer_eventButtonEventLaunchSpiderSilk;
        GameStatePlaying.enterState += GameStatePlaying_enterState;
        GameStatePlaying.exitState += GameStatePlaying_exitState;
    }
    // The static events outlive this hero, so a destroyed one takes its handlers with it.
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ControlPlayer.eventButtonEventMove -= ControlPlayer_eventButtonEventMove;
        ControlPlayer.eventButonEventTap -= ControlPlayer_eventButonEventTap;
        ControlPlayer.eventButtonEventLaunchSpiderSilk -= ControlPlayer_eventButtonEventLaunchSpiderSilk;
        GameStatePlaying.enterState -= GameStatePlaying_enterState;
        GameStatePlaying.exitState -= GameStatePlaying_exitState;
    }
    /// <summary>
    /// Game State Playing_exit State.
    /// </summary>
    private void GameStatePlaying_exitState()
    {
        // While not playing, the body is made kinematic so gravity and forces no longer move it,
        // and its velocity is zeroed so it does not drift.
        if (rig != null)
        {
            rig.bodyType = RigidbodyType2D.Kinematic;
            rig.velocity = Vector2.zero;
        }
    }
    /// <summary>
    /// Game State Playing_enter State.
    /// </summary>
    private void GameStatePlaying_enterState()
    {
        if (rig != null)
        {
            // Restores physics and clears the stored input, so the player does not resume with a
            // direction held from before.
            rig.bodyType = RigidbodyType2D.Dynamic;
            velocityX = 0f;
            velocityY = 0f;
        }
    }
    /// <summary>
    /// Reset Player.
    /// </summary>
    public void ResetPlayer()
    {
        // Clears both the stored input and the body's motion; PlayerManager calls this on reset
        // and on loss of control.
        velocityX = 0f;
        velocityY = 0f;
        rig.velocity = Vector2.zero;
    }
    /// <summary>
    /// Add Force.
    /// </summary>
    /// <param name="force">Force.</param>
    public void AddForce(Vector2 force)
    {
        if (PlayerManager.instance.playerState != PlayerManager.PlayerState.Died)
        {
            // Velocity is zeroed first so the same force gives the same result whatever the
            // current motion; the call is ignored once the player has died.
            rig.velocity = Vector2.zero;
            rig.AddForce(force);
        }
    }
    /// <summary>
    /// Object damage.
    /// </summary>
    /// <param name="objDamage">Game object damage.</param>
    /// <param name="damage">Damage.</param>
    /// <param name="directionAttack">Direction attack.</param>
    /// <param name="forceAction">Force action.</param>
    public void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if (PlayerManager.instance.playerState != PlayerManager.PlayerState.Died)
        {
            // A hit knocks the player off the silk first, even when a subscriber then cancels the
            // damage.
            if (PlayerManager.instance.playerState == PlayerManager.PlayerState.HangSilk)
            {
                PlayerManager.instance.spiderSilk.EndEventShootSpriderSilk();
            }
            // Subscribers run in turn on the same ref values, so each one sees the damage as left
            // by the previous one.
            if (eventPlayerUndergoDamage != null)
            {
                eventPlayerUndergoDamage(ref objDamage, ref damage);
            }
            // Only an exact zero cancels the hit; any other value still causes knockback and HP
            // loss.
            if (damage == 0)
                return;
            // Knockback is applied from rest: for example, directionAttack (1,0) with forceAction
            // 300 applies a force of (300,0).
            rig.velocity = Vector2.zero;
            rig.AddForce(directionAttack * forceAction);
            playerProperty.LossHp(damage);
        }
    }
    private void ControlPlayer_eventButonEventTap()
    {
        // A tap releases the silk while hanging; otherwise it jumps, but only when grounded and in
        // Idle or Run.
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (PlayerManager.instance.playerState == PlayerManager.PlayerState.HangSilk)
            {
                PlayerManager.instance.spiderSilk.EndEventShootSpriderSilk();
            }
            else if (playerCheckPointManager.isCheckDirectionBelow)
            {
                if (PlayerManager.instance.playerState == PlayerManager.PlayerState.Idle ||
                    PlayerManager.instance.playerState == PlayerManager.PlayerState.Run)
                {
                    // The jump force comes from PlayerProperty's current value, and the jump sound
                    // is played directly instead of from an animation event.
                    PlayerManager.instance.playerState = PlayerManager.PlayerState.Jump;
                    rig.AddForce(playerProperty.ForceJumpCurrent());
                    EventAnimationSoundJump();
                }
            }
        }
    }

    private void ControlPlayer_eventButtonEventMove(Vector2 direction)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (PlayerManager.instance.playerState != PlayerManager.PlayerState.Died)
            {
                if (PlayerManager.instance.playerState != PlayerManager.PlayerState.HangSilk)
                {
                    // The raw direction is scaled by 1/500 and clamped, so x = 250 gives 0.5 and
                    // anything beyond ±500 gives ±1. The walk and run sounds split at 0.5.
                    velocityX = Mathf.Clamp(direction.x / 500f, -1f, 1f);
                    // On the ground Idle becomes Run; in the air Jump becomes JumpRun. Other
                    // states keep their state but still store the new velocityX.
                    if (playerCheckPointManager.isCheckDirectionBelow)
                    {
                        if (PlayerManager.instance.playerState == PlayerManager.PlayerState.Idle)
                        {
                            PlayerManager.instance.playerState = PlayerManager.PlayerState.Run;
                        }
                    }
                    else
                    {
                        if (PlayerManager.instance.playerState == PlayerManager.PlayerState.Jump)
                        {
                            PlayerManager.instance.playerState = PlayerManager.PlayerState.JumpRun;
                        }
                    }
                    // Facing changes only in Run or JumpRun and only for nonzero input, so zero
                    // input keeps the last facing; a yaw of 180 mirrors the character.
                    if (PlayerManager.instance.playerState == PlayerManager.PlayerState.Run ||
                        PlayerManager.instance.playerState == PlayerManager.PlayerState.JumpRun)
                    {
                        if (velocityX > 0)
                        {
                            transform.eulerAngles = Vector3.zero;
                        }
                        else if (velocityX < 0)
                        {
                            transform.eulerAngles = new Vector3(0f, 180f, 0f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Control Player_event button event launch spider silk.
    /// </summary>
    /// <param name="direction">Direction.</param>
    private void ControlPlayer_eventButtonEventLaunchSpiderSilk(Vector2 direction)
    {
        // Silk can be launched from Jump, JumpRun or Idle only; unlike the other handlers, this
        // one does not check the game status.
        if (PlayerManager.instance.playerState == PlayerManager.PlayerState.Jump ||
            PlayerManager.instance.playerState == PlayerManager.PlayerState.JumpRun ||
            PlayerManager.instance.playerState == PlayerManager.PlayerState.Idle)
        {
            if (direction.x > 0)
            {
                transform.eulerAngles = Vector3.zero;
            }
            else if (direction.x < 0)
            {
                transform.eulerAngles = new Vector3(0f, 180f, 0f);
            }
            // The state becomes HangSilk and motion stops before the silk is fired, and
            // tfPointAttackUp is the launch point for every direction.
            PlayerManager.instance.playerState = PlayerManager.PlayerState.HangSilk;
            rig.velocity = Vector2.zero;
            PlayerManager.instance.spiderSilk.ShootSpiderSilk(direction.normalized, tfPointAttackUp);
            // The silk sound is triggered here directly, alongside the animation started by the
            // state change.
            EventAnimationSoundShootSilkSpider();
        }
    }

    // fixed update is update fixed.
    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            // The probe gets the stored input for x but the real vertical velocity for y, so
            // upward and downward contacts are chosen from actual motion.
            playerCheckPointManager.PlayerCheck(new Vector2(velocityX, rig.velocity.y));
            // The player moves horizontally only when no solid floor-layer collider lies ahead.
            if (!playerCheckPointManager.isCheckDirectionForward)
            {
                if (PlayerManager.instance.playerState == PlayerManager.PlayerState.Run)
                {
                    // The player is moved with Translate only when the body has no horizontal
                    // velocity. Leftover velocity, such as from knockback, is first decayed toward
                    // zero at 5 units per second on the ground. At fixedDeltaTime 0.02 that is 0.1
                    // per step, so a velocity of 2 needs 20 steps.
                    if (rig.velocity.x == 0)
                    {
                        // Translate works in local space, and the body is turned 180 degrees when
                        // facing left, so a positive x moves it forward either way. For example,
                        // speed 5, step 0.02 and velocityX -0.5 move it 0.05 per step.
                        transform.Translate(new Vector2(playerProperty.SpeedMoveCurrent() * Time.fixedDeltaTime * Mathf.Abs(velocityX), 0f));
                    }
                    else
                    {
                        rig.velocity = new Vector2(Mathf.MoveTowards(rig.velocity.x, 0f, 5f * Time.fixedDeltaTime), rig.velocity.y);
                    }
                }
                else if (PlayerManager.instance.playerState == PlayerManager.PlayerState.JumpRun)
                {
                    if (rig.velocity.x == 0)
                    {
                        transform.Translate(new Vector2(playerProperty.SpeedMoveCurrent() * Time.fixedDeltaTime * Mathf.Abs(velocityX), 0f));
                    }
                    else
                    {
                        // In the air, leftover horizontal velocity decays at twice the ground
                        // rate, 10 units per second.
                        rig.velocity = new Vector2(Mathf.MoveTowards(rig.velocity.x, 0f, 10f * Time.fixedDeltaTime), rig.velocity.y);
                    }
                }
            }
        }
    }
    // update is called once per frame.
    protected override void Update()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            // velocityY is set only here: 0 on the ground and 1 in the air, and only the animator
            // uses it.
            if (playerCheckPointManager.isCheckDirectionBelow)
            {
                velocityY = 0f;
                // Landing from Jump or JumpRun needs both ground contact and exactly zero vertical
                // velocity, so brushing the ground while still moving vertically does not end the
                // jump.
                if (rig.velocity.y == 0)
                {
                    if (PlayerManager.instance.playerState == PlayerManager.PlayerState.Jump)
                    {
                        PlayerManager.instance.playerState = PlayerManager.PlayerState.Idle;
                    }
                    else if (PlayerManager.instance.playerState == PlayerManager.PlayerState.JumpRun)
                    {
                        PlayerManager.instance.playerState = PlayerManager.PlayerState.Idle;
                    }
                }
                // Run falls back to Idle on the ground once the input has returned to zero.
                if (velocityX == 0f && PlayerManager.instance.playerState == PlayerManager.PlayerState.Run)
                {
                    PlayerManager.instance.playerState = PlayerManager.PlayerState.Idle;
                }
            }
            else
            {
                // In the air, nonzero input turns any state but HangSilk into JumpRun, and zero
                // input turns JumpRun back into Jump.
                velocityY = 1f;
                if (velocityX == 0)
                {
                    if (PlayerManager.instance.playerState == PlayerManager.PlayerState.JumpRun)
                    {
                        PlayerManager.instance.playerState = PlayerManager.PlayerState.Jump;
                    }
                }
                else
                {
                    if (PlayerManager.instance.playerState != PlayerManager.PlayerState.HangSilk)
                    {
                        PlayerManager.instance.playerState = PlayerManager.PlayerState.JumpRun;
                    }
                }
            }
        }
    }
    // late update is called after update.
    protected override void LateUpdate()
    {
        // Animator parameters stop changing once the player has died; unlike Update, this runs
        // whatever the game status.
        if (PlayerManager.instance.playerState != PlayerManager.PlayerState.Died)
        {
            if (PlayerManager.instance.playerState == PlayerManager.PlayerState.HangSilk)
            {
                // While hanging, the spiderSilk float is left to the animation events below; in
                // every other state it is reset to 0.
                animator.SetBool("isSpiderSilk", true);
                animator.SetBool("isAction", false);
            }
            else
            {
                animator.SetBool("isSpiderSilk", false);
                animator.SetFloat("spiderSilk", 0f);
                // isAction is false only when there is no horizontal input and the player is on
                // the ground.
                if (velocityX == 0 && velocityY == 0)
                {
                    animator.SetBool("isAction", false);
                }
                else
                {
                    animator.SetBool("isAction", true);
                }
            }
            // velocityX keeps its sign here, unlike the movement code, so the animator gets the
            // direction as well as the magnitude.
            animator.SetFloat("velocityX", velocityX);
            animator.SetFloat("velocityY", velocityY);
        }
    }

    /// <summary>
    /// event up shooting spider silk.
    /// </summary>
    public void EventAnimationShootSpiderSilkUp()
    {
        // The four silk methods set spiderSilk to ±1 while shooting and ±2 while hanging, positive
        // for up and negative for down.
        animator.SetFloat("spiderSilk", 1f);
    }
    /// <summary>
    /// event up spider silk hang.
    /// </summary>
    public void EventAnimationHangSpiderSilkUp()
    {
        animator.SetFloat("spiderSilk", 2f);
    }
    /// <summary>
    /// event down shooting spider silk.
    /// </summary>
    public void EventAnimationShootSpiderSilkDown()
    {
        animator.SetFloat("spiderSilk", -1f);
    }
    /// <summary>
    /// event down spider silk hang.
    /// </summary>
    public void EventAnimationHangSpiderSilkDown()
    {
        animator.SetFloat("spiderSilk", -2f);
    }

    #region animation sound event

    /// <summary>
    /// These methods are called by animation events and play only while the game status is Playing,
    /// so events fired in other states stay silent.
    /// </summary>
    public void EventAnimationSoundIdle()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            SoundManager.instance.PlaySFX(aCPlayerIdle);
        }
    }

    /// <summary>
    /// Walk and run split on |velocityX| at 0.5, so one event never plays both: 0.3 plays the walk
    /// clip and 0.7 plays the run clip.
    /// </summary>
    public void EventAnimationSoundWalk()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (Mathf.Abs(velocityX) < 0.5f)
            {
                SoundManager.instance.PlaySFX(aCPlayerWalk);
            }
        }
    }

    public void EventAnimationSoundRun()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (Mathf.Abs(velocityX) >= 0.5f)
            {
                SoundManager.instance.PlaySFX(aCPlayerRun);
            }
        }
    }

    public void EventAnimationSoundJump()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            SoundManager.instance.PlaySFX(aCPlayerJump);
        }
    }

    public void EventAnimationSoundShootSilkSpider()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            SoundManager.instance.PlaySFX(aCPlayerShootSilkSprider);
        }
    }

    #endregion
}
