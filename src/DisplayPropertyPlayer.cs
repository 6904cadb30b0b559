/*
 * HUD for life, gold, point and HP, with buttons opening pause and shop. Text values are set at
 * once; HP instead animates: ShowHP stores start, target and max, and FixedUpdate moves the bar's
 * fill from start toward target by speedEffectHp of a full bar per second until they meet.
 */
using UnityEngine;
using UnityEngine.UI;

//Xử lý display property player
public class DisplayPropertyPlayer : MonoBehaviourSample
{
    //PlayerLife
    [SerializeField]
    private Text textLife;
    //Player HP
    [SerializeField]
    private Image imageHP;
    /// <summary>
    /// Fraction of the whole bar moved per second.
    /// </summary>
    [SerializeField][Range(0.1f, 0.5f)]
    private float speedEffectHp;
    bool isEffectHealth = false;
    float hpMax = 0;
    float hpCurrent = 0;
    /// <summary>
    /// HP the bar currently shows; it steps toward hpCurrent each fixed step.
    /// </summary>
    float hpFirstEffect = 0;
    //Player Gold
    [Header("Gold")]
    [SerializeField]
    private Text textGold;

    //Player Point
    [Header("Point")]
    [SerializeField]
    private Text textPoint;

    private CanvasGroup canvasGroup;
    protected override void Awake()
    {
        base.Awake();
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        OffDisplayPropertyPlayer();
    }
    protected override void FixedUpdate()
    {
        if (isEffectHealth)
        {
            if (hpCurrent != hpFirstEffect)
            {
                // Example: max 100, shown 80, target 50, speed 0.2 and a 0.02 s step: fill moves
                // from 0.8 to 0.796, so shown HP becomes 79.6.
                imageHP.fillAmount = Mathf.MoveTowards(hpFirstEffect / hpMax, hpCurrent / hpMax, speedEffectHp * Time.fixedDeltaTime);
                hpFirstEffect = imageHP.fillAmount * hpMax;
            }
            else
            {
                isEffectHealth = false;
            }
        }
    }
    //hiển thị DisplayPropertyPlayer
    public void OnDisplayPropertyPlayer()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
    }
    //ẩn DisplayPropertyPlayer
    public void OffDisplayPropertyPlayer()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    //Update Coint lên UI_DisplayGameLevel
    public void ShowGold(int number)
    {
        textGold.text = number.ToString();
    }
    //Update Point lên UI_DisplayGameLevel
    public void ShowPoint(int point)
    {
        textPoint.text = point.ToString();
    }
    //Update life cho player
    public void ShowLife(int life)
    {
        textLife.text = life.ToString();
    }
    //Update HP lên cho player
    public void ShowHP(float _hpFist, float _hpCurrent, float _hpMax)
    {
        isEffectHealth = true;
        hpMax = _hpMax;
        // The target is clamped to the range 0 to max; the start value is not clamped.
        if (_hpCurrent <= 0)
        {
            _hpCurrent = 0;
        }
        else
        {
            if (_hpCurrent > _hpMax)
            {
                _hpCurrent = _hpMax;
            }
        }
        hpCurrent = _hpCurrent;
        // The start comes from the caller, so the bar jumps to it on the next step instead of
        // continuing from what was shown.
        hpFirstEffect = _hpFist;
    }
    public void GamePause()
    {
        Singleton<DisplayGameLevelManager>.instance.displayGamePause.GamePause();
    }
    public void ShopGame()
    {
        Singleton<DisplayGameLevelManager>.instance.displayShop.OnDisplayShopGame();
    }
}
