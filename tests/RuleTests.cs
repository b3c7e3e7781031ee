/*
 * Checks the conditions the features depend on: when buttons refuse clicks, how often
 * interstitials appear, what a paid purchase changes, and when a score reaches the leaderboard.
 * Like the feature tests, each drives the host from a fresh launch, seeding PlayerPrefs and
 * relaunching wherever a rule depends on saved state.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Counts the printed lines that equal the given line after trimming, so a message printed
    /// twice counts twice, which Contains cannot show.
    /// </summary>
    static int Count(string text, string line) => text.Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void WinPrize_NotInteractableBelow100Coins_OrWithNoLockedSkinLeft()
    {
        Menu();
        Crash();
        Assert.False(UI.winPrizeButton.GetComponent<Button>().interactable);
        // Host.Run returns refusal text instead of null for a button that cannot be clicked.
        Assert.Equal("refused: winprize can't be clicked now", Host.Run("click winprize"));

        // 150 coins and keys 1 to 3 set to 1 unlock every skin but the default, so nothing is left
        // to win.
        SavePrefs(("Money", 150), ("1", 1), ("2", 1), ("3", 1));
        Launch();
        Menu();
        Do("click skins", "click back", "wait 0.5");
        Crash();
        Assert.Empty(UI.tweenManager.unlockables);
        Assert.False(UI.winPrizeButton.GetComponent<Button>().interactable);
        Assert.False(GameController.onUnlockPrizeScreen);
    }

    [Fact]
    public void Interstitial_EveryThirdPlay_OnlyWhileAdsAreOn()
    {
        for (int play = 1; play <= 3; play++)
        {
            Menu();
            Crash();
            Do("click play", "wait 0.5");
            // The count runs over all output so far: plays one and two add no interstitial, and
            // the third adds one.
            Assert.Equal(play == 3 ? 1 : 0, Count(printed.ToString(), "[ad] interstitial shown"));
        }

        SavePrefs(("isNoAds", 1));
        Launch();
        Menu();
        // With no ads saved, the interstitial and banner are never created.
        Assert.Null(UI.adManager.interstitial);
        Assert.Null(UI.adManager.bannerView);
        // The free prize screen sets the play count back to 0, a multiple of three.
        Crash();
        Do("click freeprize", "wait 0.5", "press UpArrow", "wait 4", "click play", "click play", "wait 0.5");
        Assert.False(GameController.isGameover);
        // The printed output kept from earlier tests still holds the third play's line, so a count
        // of 1 means nothing new was shown after the play count went back to 0.
        Assert.Equal(1, Count(printed.ToString(), "[ad] interstitial shown"));
    }

    [Fact]
    public void PaidPurchase_RemovesAds_UnlockAllAlsoUnlocksEverySkin()
    {
        NPBinding.Billing.AnswerPaid();
        Menu();
        Do("click settings", "wait 0.5", "click removeads");
        Assert.Equal(1, GameController.isNoAds);
        Assert.Equal(1, PlayerPrefs.GetInt("isNoAds"));
        Assert.False(UI.adManager.bannerView.showing);
        Assert.False(UI.removeAdsButton.GetComponent<Button>().interactable);
        Do("click back", "wait 0.5", "click skins");
        Assert.False(UI.adManager.bannerView.showing);
        Do("click unlockall");
        Assert.All(UI.shopController.items, s => Assert.False(s.IsLocked));
        // Keys 0 to 3 are all saved as 1, one for each of the four skins.
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(1, PlayerPrefs.GetInt(i.ToString())));
        Assert.False(UI.unlockAllSkinsButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void RewardedVideoThatFailedToLoad_IsNotOffered()
    {
        Menu();
        Crash();
        UI.adManager.rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), "");
        Do("click settings", "press LeftArrow", "click back", "wait 1");
        Assert.True(GameController.onEndScreen);
        // Without a loaded video the free coins bar stays hidden even at play count 0 on the end
        // screen, and its click is refused.
        Assert.False(UI.freeCoinsBar.activeSelf);
        Assert.Equal("refused: freecoins can't be clicked now", Host.Run("click freecoins"));
        Assert.False(UI.gotFreeCoins);
    }

    [Fact]
    public void ClickOnAHiddenButton_DoesNothing()
    {
        Menu();
        AudioSource.played.Clear();
        foreach (string hidden in new[] { "pause", "facebook", "leaderboard", "back" })
            Assert.Equal($"refused: {hidden} can't be clicked now", Host.Run("click " + hidden));
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(AudioSource.played);
        Assert.DoesNotContain("[", printed.ToString().Replace("[billing] restored: nothing", ""));
        // An unknown command gets a different answer from a refused click.
        Assert.StartsWith("unknown command", Host.Run("jump"));
    }

    [Fact]
    public void Score_IsReportedOnlyWhenItBeatsTheSavedBest()
    {
        // A saved best of 1000 stays above this run's score, so nothing is reported and the saved
        // best is unchanged.
        SavePrefs(("Highscore", 1000));
        Launch();
        Menu();
        Crash();
        Do("click leaderboard");
        Assert.Contains("[leaderboard dodgyroad_leaderboard] no scores", printed.ToString());
        Assert.Equal(1000, PlayerPrefs.GetInt("Highscore"));
    }
}
