using UnityEngine;
using GoogleMobileAds.Api;
using System;


/// <summary>
/// Loads banner, interstitial and rewarded video ads, and hands rewarded-video payouts to UIManager
/// and TweenManager.
/// </summary>
public class AdManager : MonoBehaviour
{
    public BannerView bannerView;
    public InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    public TweenManager tweenManager;
    public UIManager uiManager;
    [SerializeField] private bool isTestingAds;
    
    
    private float deltaTime = 0.0f;
    public static string OutputMessage
    {
        set { outputMessage = value; }
    }
    [SerializeField] private string BannerID = string.Empty;
    [SerializeField] private string InterstitialID = string.Empty;
    [SerializeField] private string RewardedID = string.Empty;

    private string appId = "YOUR_ADMOB_APP_ID";
    private static string outputMessage = string.Empty;

    public void Start()
    {
        MobileAds.Initialize(appId);
        // Banner and interstitial are requested only while the no-ads flag is 0; the rewarded
        // video below is always loaded because it pays out coins.
        if (GameController.isNoAds == 0)
        {
            this.RequestBanner();
            this.RequestInterstitial();
        }

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
        RequestRewardBasedVideo();
    }

    public void Update()
    {
        // Exponential moving average of frame time, with 10% weight on each new frame; at a steady
        // 60 fps it settles near 0.0167 s.
        this.deltaTime += (Time.deltaTime - this.deltaTime) * 0.1f;
    }

    /// <summary>
    /// The test unit ID is used only when isTestingAds is set in the inspector; otherwise
    /// RewardedID must hold a real unit ID or the load fails.
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        string ID = "";
        if(isTestingAds)
        {
            ID = "ca-app-pub-3940256099942544/5224354917";
        } 
        else 
        {
            ID = RewardedID;
        }
        // Plain request without the targeting and test devices that CreateAdRequest adds.
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, ID);
        
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    // banner
    private void RequestBanner()
    {
       string ID = "";
       if (isTestingAds){
            ID = "ca-app-pub-3940256099942544/6300978111";
        } else {
            ID = BannerID;
        }
        // SmartBanner sizes itself to the screen width and is anchored to the bottom edge.
        bannerView = new BannerView(ID, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.LoadAd(this.CreateAdRequest());
    }

    // interstitial
    private void RequestInterstitial()
    {
        string ID = "";
       if (isTestingAds){
            ID = "ca-app-pub-3940256099942544/1033173712";
        } else {
            ID = InterstitialID;
        }
        // Clean up the old ad before loading a new one.
        if (interstitial != null)
        {
            // The previous native interstitial is released before the field is overwritten.
            interstitial.Destroy();
        }

        // Create an interstitial.
        interstitial = new InterstitialAd(ID);

        // Load an interstitial ad.
        interstitial.LoadAd(this.CreateAdRequest());
    }

    private void ShowInterstitial()
    {
        // When no ad is loaded yet, nothing is shown and no new request is made here.
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet");
        }
    }

    // rewarded video callbacks
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
        // A shown video is used up, so the next one is requested for the later reward offers.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The UIManager flags say which reward was being watched for. Only the double-coins flag
        // is cleared here; gotFreeCoins stays set.
        if (uiManager.gotDoubleCoins)
        {
            tweenManager.OpenCoinPrize();
            uiManager.gotDoubleCoins = false;
        }
        if (uiManager.gotFreeCoins)
        {
            uiManager.FreePrizeScreen();
           
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
}
