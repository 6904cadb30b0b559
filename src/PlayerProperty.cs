using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// thuoc tinh cua chua nhan
/// </summary>
public class PlayerProperty : MonoBehaviourSample
{
    /// <summary>
    /// Maximum health; ResetPlayer refills hpCurrent to this value and PlussHp caps at it.
    /// </summary>
    [SerializeField]
    private float Hp;              //level player mau toi da
    [SerializeField]
    private float speedMove;        //toc do di chuyen player
    [SerializeField]
    private Vector2 forceJump;      //luc nhay
    [Header("Damage Collision")]
    public float damageCollision;   //sat thuong player
    public float damageCollisionForward;   //sat thuong player
    public float damageCollisionUpper;     //sat thuong player
    public float damageCollisionBelow;     //sat thuong player
    public float damageBullet;      //sat thuong tu to nhen
    private float hpCurrent;                //mau player hien tai
    [Header("Items Effect")]
    [SerializeField]
    private GameObject objItemsShield;        //hieu ung phong ve
    [SerializeField]
    private GameObject objItemsEnergy;        //hieu ung nang luong
    [SerializeField]
    private GameObject objItemsMagnet;      //hieu ung nam cham
    [Header("Sound")]
    [SerializeField]
    private AudioClip aCResetPlayer;          //am thanh hoi sinh
    [SerializeField]
    private AudioClip aCLossHp;               //am thanh mat mau
    [SerializeField]
    private AudioClip aCDie;                  //am thanh player chet

    /// <summary>
    /// A multiplier of 1 means unchanged speed and 0 means the hero cannot move; SpeedMoveCurrent
    /// multiplies speedMove by it.
    /// </summary>
    public float rateSpeedCurrent { get; private set; }     //toc do di chuyen co ban x rate speedmove
    public float rateJumpCurrent { get; private set; }      //luc nhay co ban x rate jump
    private Animator animator;                              //animation player
    /// <summary>
    /// Keyed by the object that asked for the change, so each source holds one entry and can
    /// withdraw it through the matching Stop call.
    /// </summary>
    private Dictionary<GameObject, float> listChangeRateSpeed = new Dictionary<GameObject, float>();
    private Dictionary<GameObject, float> listChangeRateJump = new Dictionary<GameObject, float>();

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
    }

    public void ChangSizePlayer()
    {
        Debug.Log("physical van con 1 cai");
    }

    /// <summary>
    /// reset thong so chuyen dong cua player
    /// </summary>
    public void ResetPlayer()
    {
        // Clearing both dictionaries here drops every speed or jump change still held by a source,
        // so those sources must call Start again after a reset.
        hpCurrent = Hp;
        rateSpeedCurrent = 1;
        listChangeRateSpeed.Clear();
        rateJumpCurrent = 1;
        listChangeRateJump.Clear();
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowHP(0, Hp, Hp);
        gameObject.layer = Singleton<LayerManager>.instance.iLayerPlayer;
        animator.SetBool("isDied", false);
        Singleton<SoundManager>.instance.PlaySFX(aCResetPlayer);
    }

    /// <summary>
    /// lay toc do di chuyen hien tai
    /// </summary>
    public float SpeedMoveCurrent()
    {
        return speedMove * rateSpeedCurrent;
    }

    /// <summary>
    /// lay luc nhay hien tai
    /// </summary>
    public Vector2 ForceJumpCurrent()
    {
       // The horizontal part follows transform.right.x, so the jump goes whichever way the hero
       // faces; the vertical part is only scaled by the rate.
       return new Vector2(forceJump.x * rateJumpCurrent * transform.right.x, forceJump.y * rateJumpCurrent);
    }

    /// <summary>
    /// thay doi toc do dang di chuyen
    /// </summary>
    public void StartChangeRateSpeedMove(GameObject objCall, float rateSpeed)
    {
        // Accepted offsets run from -1 to 2; anything else is logged and ignored, leaving the
        // current rate unchanged.
        if ((rateSpeed >= -1.0f && rateSpeed <= 2.0f))
        {
            // A second call from the same source replaces its earlier offset rather than adding
            // another entry.
            if (listChangeRateSpeed.ContainsKey(objCall))
            {
                listChangeRateSpeed[objCall] = rateSpeed;
            }
            else
            {
                listChangeRateSpeed.Add(objCall, rateSpeed);
            }
            rateSpeedCurrent = RateFromSources(listChangeRateSpeed);
        }
        else
        {
            Debug.LogError("rate Speed phai nho hon 2");
        }
    }

    /// <summary>
    /// After removing this source, the rate is worked out from the remaining ones as Start does.
    /// </summary>
    public void StopChangeRateSpeedMove(GameObject objCall)
    {
        if (listChangeRateSpeed.ContainsKey(objCall))
        {
            listChangeRateSpeed.Remove(objCall);
        }
        rateSpeedCurrent = RateFromSources(listChangeRateSpeed);
    }

    /// <summary>
    /// thay doi luc nhay dang di chuyen
    /// </summary>
    public void StartChangeRateSpeedJump(GameObject objCall, float rateJump)
    {
        if (rateJump >= -1.0f&& rateJump <= 2.0f)
        {
            // This drops the rate right away when the new offset is lower; the rate worked out
            // below then overwrites it.
            if (rateJumpCurrent > rateJump)
            {
                rateJumpCurrent = 1 +rateJump;
            }
            if (listChangeRateJump.ContainsKey(objCall))
            {
                listChangeRateJump[objCall] = rateJump;
            }
            else
            {
                listChangeRateJump.Add(objCall, rateJump);
            }
            rateJumpCurrent = RateFromSources(listChangeRateJump);
        }
        else
        {
            Debug.LogError("rate Jump phai nho hon 2");
        }
    }

    /// <summary>
    /// Same rule as StopChangeRateSpeedMove.
    /// </summary>
    public void StopChangeRateJump(GameObject objCall)
    {
        if (listChangeRateJump.ContainsKey(objCall))
        {
            listChangeRateJump.Remove(objCall);
        }
        rateJumpCurrent = RateFromSources(listChangeRateJump);
    }

    /// <summary>
    /// Any source at -1 or below freezes the rate at 0, whatever the others ask for (offsets 0.5
    /// and -1 give 0). Otherwise the rate is 1 plus the average offset (0.5 and -0.1 give
    /// 1 + 0.4 / 2 = 1.2); with no sources it is 1.
    /// </summary>
    private static float RateFromSources(Dictionary<GameObject, float> listRate)
    {
        float rateTotal = 0;
        foreach (KeyValuePair<GameObject, float> item in listRate)
        {
            if (item.Value <= -1.0f)
            {
                return 0;
            }
            rateTotal += item.Value;
        }
        return listRate.Count > 0 ? 1 + rateTotal / listRate.Count : 1;
    }

    /// <summary>
    /// tang mau player
    /// </summary>
    public void PlussHp(float hpPluss)
    {
        // Healing does nothing once the hero is dead or already at full health.
        if (Singleton<PlayerManager>.instance.playerState != PlayerManager.PlayerState.Died && hpCurrent < Hp)
        {
            // The bar is shown going to hpCurrent + hpPluss before clamping, so the displayed
            // target can be above Hp.
            Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowHP(hpCurrent, hpCurrent + hpPluss, Hp);
            hpCurrent += hpPluss;
            if (hpCurrent > Hp)
            {
                hpCurrent = Hp;
            }
        }
    }
    /// <summary>
    /// giam dan mau player
    /// </summary>
    public void LossHp(float damage)
    {
        // Damage taken after death is ignored; setting the Died state below blocks repeated death
        // handling, for example TrapDie calling every physics step.
        if (Singleton<PlayerManager>.instance.playerState != PlayerManager.PlayerState.Died)
        {
            Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowHP(hpCurrent, hpCurrent - damage, Hp);
            hpCurrent -= damage;
            if (hpCurrent > 0)
            {
                Singleton<SoundManager>.instance.PlaySFX(aCLossHp);
            }
            else
            {
                Singleton<GameLevelManager>.instance.PlayerDie();
                Singleton<PlayerManager>.instance.playerState = PlayerManager.PlayerState.Died;
                // Moving the hero to the undying layer while dead keeps it out of collision checks
                // made against iLayerPlayer; ResetPlayer restores the normal layer.
                gameObject.layer = Singleton<LayerManager>.instance.iLayerPlayerUndying;
                animator.SetBool("isDied", true);
                StopEffectShield();
                StopEffectItemsMagnet();
                StopEffectItemsEnergy();
                Singleton<SoundManager>.instance.PlaySFX(aCDie);
            }
        }
    }

    /// <summary>
    /// bat tat hieu ung khien
    /// </summary>
    public void StartEffectShield(float timeEffect)
    {
        objItemsShield.SetActive(true);
        objItemsShield.GetComponent<EffectItemsShield>().StartEffectItemsShield(timeEffect);
        // The handler zeroes the next damage event by ref and then removes the shield, so a shield
        // absorbs exactly one hit. Removing it first keeps a single subscription when a second
        // shield is picked up while one is on.
        PlayerAction.eventPlayerUndergoDamage -= PlayerAction_eventPlayerUndergoDamage;
        PlayerAction.eventPlayerUndergoDamage += PlayerAction_eventPlayerUndergoDamage;
    }

    private void PlayerAction_eventPlayerUndergoDamage(ref GameObject objDamage, ref float damage)
    {
        damage = 0;
        StopEffectShield();
    }

    public void StopEffectShield()
    {
        // The activeInHierarchy check stops the handler from being unsubscribed twice and keeps
        // repeated Stop calls harmless.
        if (objItemsShield.activeInHierarchy)
        {
            objItemsShield.SetActive(false);
            PlayerAction.eventPlayerUndergoDamage -= PlayerAction_eventPlayerUndergoDamage;
        }
    }

    /// <summary>
    /// bat tat hieu ung nang luong
    /// </summary>
    public void StartEffectItemsEnergy(float timeEffect)
    {
        objItemsEnergy.SetActive(true);
        objItemsEnergy.GetComponent<EffectItemsEnergy>().StartEffectItemsEnergy(timeEffect);
    }

    public void StopEffectItemsEnergy()
    {
        if (objItemsEnergy.activeInHierarchy)
        {
            objItemsEnergy.SetActive(false);
        }
    }

    /// <summary>
    /// bat tat hieu ung nam cham
    /// </summary>
    public void StartEffectItemsMagnet(float timeEffect, float radius)
    {
        objItemsMagnet.SetActive(true);
        objItemsMagnet.GetComponent<EffectItemsMagnet>().StartEffectItemsMagnet(timeEffect, radius);
    }

    public void StopEffectItemsMagnet()
    {
        if (objItemsMagnet.activeInHierarchy)
        {
            objItemsMagnet.SetActive(false);
        }

    }
}
