/*
 * Shop panel that pauses the game while open and resumes play when closed, with a banner ad shown
 * meanwhile. While open, FixedUpdate refreshes the gold text from GameManager each fixed step, so
 * purchases appear without extra calls. A separate not-enough-money object is toggled by its own
 * methods. Xemvideo requests a rewarded ad and registers a callback that adds the chosen coin
 * amount through GameLevelManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayShop : MonoBehaviourSample
{
    [SerializeField]
    private GameObject displayNotEnoughMoney;
    [SerializeField]
    private Text textCoint;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// True only between OnDisplayShop and OffDisplayShop; gates the gold refresh.
    /// </summary>
    private bool isShow;
    protected override void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        OffDisplayShop();
        OffDisplayNotEnoughMoney();
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (isShow)
        {
            textCoint.text = SingletonNotDeleted<GameManager>.instance.GetGold().ToString();
        }
    }
    private void OnDisplayShop()
    {
        isShow = true;
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
    }
    private void OffDisplayShop()
    {
        isShow = false;
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    public void OnDisplayShopGame()
    {
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Pause);
        OnDisplayShop();
        Singleton<AdmobManager>.instance.ShowBanner();
    }
    public void OffDisplayShopGame()
    {
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
        OffDisplayShop();
        Singleton<AdmobManager>.instance.HideBanner();
    }
    public void ShowDisplayNotEnoughMoney(int coin)
    {
        OnDisplayNotEnoughMoney();
        Debug.Log("thieu tien");

    }
    private void OnDisplayNotEnoughMoney()
    {
        displayNotEnoughMoney.SetActive(true);
    }
    public void OffDisplayNotEnoughMoney()
    {
        displayNotEnoughMoney.SetActive(false);
    }
    // Quan ly Reward Video
    int cointReward = 0;
    public void Xemvideo(int coin)
    {
        Singleton<AdmobManager>.instance.ShowAdRewared();
        // Stored for the callback; a later request overwrites it, so the reward pays the latest
        // amount.
        cointReward = coin;
        // Plain assignment replaces any callback registered before, so only this one runs.
        Singleton<AdmobManager>.instance.rewardBasedVideoRewarded = RewardShowVideo;
    }
    private void RewardShowVideo()
    {
        Singleton<GameLevelManager>.instance.PlusCoin(cointReward);
    }
}
