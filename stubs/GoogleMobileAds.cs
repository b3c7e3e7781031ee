// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): no ad network; banner, interstitial and
// rewarded video keep their load and show state, raise the events the scripts listen to, and print
// what is shown.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// The body is empty here; the real call starts the SDK.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public enum Gender { Unknown, Male, Female }

    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            /// <summary>
            /// Each builder method ignores its argument, while the real builder adds it to the
            /// request.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder SetBirthday(DateTime birthday) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        string unitId;
        bool loaded, destroyed;
        public bool showing { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position) => unitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = !destroyed && !string.IsNullOrEmpty(unitId);
        public void Show() => showing = loaded;
        public void Hide() => showing = false;

        public void Destroy()
        {
            destroyed = true;
            loaded = showing = false;
        }
    }

    public class InterstitialAd
    {
        string unitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => unitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = !string.IsNullOrEmpty(unitId);
        public bool IsLoaded() => loaded;

        /// <summary>Shows once and uses the ad up.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ad] interstitial shown");
        }

        public void Destroy() => loaded = false;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// Here the events fire at once inside LoadAd and Show, whereas the real plug-in raises
        /// them later. The reward is always one "coins"; real rewards come from the ad unit's
        /// settings.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit ID" });
        }

        public bool IsLoaded() => loaded;

        /// <summary>Plays the video to its end, rewards the watcher and uses the ad up.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ad] rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
