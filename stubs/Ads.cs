// Stand-in for the GoogleMobileAds plugin (GoogleMobileAds.Api). No network and no ads: LoadAd marks
// an ad loaded and raises OnAdLoaded, a banner records whether it is shown, an interstitial records
// that it was shown and is then closed by the user (a destroyed one loads no more), and a rewarded
// video closes with no reward.
// OnAdRewarded is raised only by a test's own call to RewardBasedVideoAd.RewardForTest.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public bool IsShown { get; private set; }
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() => IsShown = true;
        public void Hide() => IsShown = false;
        public void Destroy() => IsShown = false;
    }

    public class InterstitialAd
    {
        /// <summary>Stand-in's record: how many interstitials were shown.</summary>
        public static int ShownCount { get; private set; }
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = !destroyed;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShownCount++;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>Releases the ad: it loads no more.</summary>
        public void Destroy() { destroyed = true; loaded = false; }
        internal static void ResetRun() => ShownCount = 0;
    }

    public class NativeExpressAdView { }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        /// <summary>Stand-in's record: how many videos were shown.</summary>
        public int ShownCount { get; private set; }

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;
        /// <summary>The video plays and the user closes it: no reward.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShownCount++;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Test's own call: the ad network reports that the user earned the reward.</summary>
        public void RewardForTest() => OnAdRewarded?.Invoke(this, EventArgs.Empty);

        internal static void ResetRun() => Instance = new RewardBasedVideoAd();
    }
}
