using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Single ad hub for the scene; unlike GameManager it is not kept across scene loads, and the
/// latest Awake wins the static instance.
/// </summary>
public class AdmobManager : Singleton<AdmobManager>
{
    [SerializeField] private string gameAndroidIDBanner = "YOUR_BANNER_AD_UNIT_ID";
    [SerializeField] private string gameAndroidIDInterstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    [SerializeField] private string gameIosIDBanner = "YOUR_BANNER_AD_UNIT_ID";
    [SerializeField] private string gameIosIDInterstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private NativeExpressAdView nativeExpressAdView;
    private RewardBasedVideoAd rewardBasedVideo;
    private float deltaTime = 0.0f;
    [SerializeField] private string gameAndroidIDReward = "YOUR_REWARDED_AD_UNIT_ID";
    [SerializeField] private string gameIosIDReward = "YOUR_REWARDED_AD_UNIT_ID";
    private string adUnitIdRewardVideo;

    //Action
    public System.Action rewardBasedVideoRewarded;

    // Debug options
    private static string outputMessage = string.Empty;

    public static string OutputMessage
    {
        // you can only set output message, cannot read it
        set { outputMessage = value; }
    }
    private void Awake()
    {
        base.Awake();

        // All three ad types are requested up front so the Show calls below only need to check
        // IsLoaded.
        CreatingRequestBanner();
        CreatingRequestRewardBasedVideo();
        CreatingInterstitialAd();
    }
    //show banner
    public void ShowBanner()
    {
        // Assumes CreatingRequestBanner has already run in Awake; called earlier, bannerView is
        // null.
        bannerView.Show();
    }
    //hide banner
    public void HideBanner()
    {
        bannerView.Hide();
    }
    // create  request banner
    private void CreatingRequestBanner()
    {
        // The Android unit ID is used on every platform; the iOS fields are not read here.
        string adUnitId = gameAndroidIDBanner;
       
        // Create a smart banner at the bottom of the screen.
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);


        // Register for ad events.
        bannerView.OnAdLoaded += this.HandleBannerAdLoaded;
        // Load a banner ad.
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        // Hidden right after LoadAd so the banner stays off screen until ShowBanner is called.
        bannerView.Hide();
       
    }

    private void HandleBannerAdLoaded(object sender, System.EventArgs args)
    {
        // A banner that finishes loading can appear on its own, so it is hidden again here;
        // ShowBanner decides when it is visible.
        bannerView.Hide();
    }
    //Show interstitialAd
    public void ShowInterstitialAd()
    {
        // Showing is skipped without a message when no interstitial is ready yet.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
           
        }
    }
    private void CreatingInterstitialAd()
    {
        string adUnitId = gameAndroidIDInterstitial;
        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);


        // Register for ad events.
        interstitial.OnAdClosed += HandleIntertitialClosed;

        // Load an interstitial ad.
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }
    /// <summary>
    /// After an interstitial closes it is destroyed and a new one is created and requested, so one
    /// is normally ready by the next ShowInterstitialAd.
    /// </summary>
    private void HandleIntertitialClosed(object sender, System.EventArgs args)
    {
        interstitial.Destroy();
        CreatingInterstitialAd();
    }

    public void ShowAdRewared()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            Debug.Log("Reward based video ad is not ready yet");
        }
    }
    private void CreatingRequestRewardBasedVideo()
    {
        // Stored in a field because the close handler reloads with the same unit ID.
        adUnitIdRewardVideo = gameAndroidIDReward;

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton that outlives this scene, so OnDestroy removes these
        // handlers again.
        this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Reloading on close rather than on reward means a video dismissed early still triggers
        // the next request.
        this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClose;

        this.rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitIdRewardVideo);
    }

    /// <summary>
    /// The callback runs at most once per assignment: it is cleared after use, so callers must set
    /// rewardBasedVideoRewarded again before each ShowAdRewared.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, System.EventArgs args)
    {
        if(rewardBasedVideoRewarded != null)
        {
            rewardBasedVideoRewarded();
            rewardBasedVideoRewarded = null;
        }
    }

    protected override void OnDestroy()
    {
        // Each scene's manager makes its own banner, so it releases that banner with itself.
        bannerView.Destroy();
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClose;
    }

    private void HandleRewardBasedVideoClose(object sender, System.EventArgs args)
    {
  
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitIdRewardVideo);
        Debug.Log("Khoi tao"+ rewardBasedVideo.IsLoaded());
    }
}
