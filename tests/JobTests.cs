using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One short test for each job of the design, through the host's commands.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Start_TitleGivesWayToTheMenu_RoadTrafficAdsAndSignIn()
    {
        // One second in, the title is still up, the panel is hidden and sign-in has not happened
        // yet; by 2.5 seconds, the span Menu waits, all three have changed.
        Do("wait 1");
        Assert.True(GameController.onTitleScreen);
        Assert.Equal(3.07f, GameObject.Find("title(Clone)").transform.position.x, 2);
        Assert.False(UI.panel.activeSelf);
        Assert.False(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Do("wait 1.5");
        Assert.False(GameController.onTitleScreen);
        Assert.False(UI.overlayPanel.activeSelf);
        // The second line of the host's screen text lists the buttons that can be clicked, so its
        // start shows the menu's buttons in order.
        Assert.StartsWith("buttons: play skins settings", Host.Screen().Split('\n')[1]);
        Assert.Equal(3, Object.FindObjectsOfType<Road>().Length);
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Obstacle").Length);
        Assert.True(UI.adManager.interstitial.IsLoaded() && UI.adManager.rewardBasedVideo.IsLoaded());
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
    }

    [Fact]
    public void Run_EachCarPassedScoresOnce_GapNarrows_RoadLoops()
    {
        Menu();
        Do("click play");
        // A set counts each car once however many frames it stays behind, so its size can equal
        // the score only if each pass scores exactly once.
        var passed = new HashSet<Car>();
        // 300 frames of 0.0167 seconds give about five seconds of play.
        for (int i = 0; i < 60 * 5; i++)
        {
            Do("wait 0.0167");
            // A car counts as passed once its z drops below 0.
            passed.UnionWith(Object.FindObjectsOfType<Car>().Where(c => c.transform.position.z < 0));
        }
        Assert.False(GameController.isGameover);
        Assert.True(GC.score >= 12);
        Assert.Equal(passed.Count, GC.score);
        Assert.Equal(9.5f, GC.distanceBetweenCars);
        // Roads must stay between -33.6 and 67.2 on z while the obstacle count stays at the menu's
        // 8, though cars keep passing.
        Assert.All(Object.FindObjectsOfType<Road>(), r => Assert.InRange(r.transform.position.z, -33.6f, 67.2f));
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Obstacle").Length);
    }

    [Fact]
    public void Steer_KeysAndSwipeMoveTheBall_ClampedToFour()
    {
        Menu();
        Transform ball = Object.FindObjectOfType<Player>().transform;
        // Holding D for 0.1 seconds leaves the ball at 1.5, and a swipe of -60 then brings it to
        // 0.5.
        Do("hold D 0.1");
        Assert.Equal(1.5f, ball.position.x, 2);
        Do("swipe -60");
        Assert.Equal(0.5f, ball.position.x, 2);
        // Two seconds of holding would carry the ball far past the edge, so ending at exactly 4
        // and -4 shows the clamp.
        Do("hold D 2", "wait 0.1");
        Assert.Equal(4, ball.position.x);
        Do("hold A 2", "wait 0.1");
        Assert.Equal(-4, ball.position.x);
    }

    [Fact]
    public void RoadCoins_RideTheRoad_TouchingOneAddsOneCoin()
    {
        Menu();
        Do("click play");
        // Coins appear only after play starts, so this waits for the first one.
        Until(() => Object.FindObjectOfType<Collectable>());
        Transform coin = Object.FindObjectOfType<Collectable>().transform;
        float z = coin.position.z;
        Do("wait 0.5");
        // In 0.5 seconds the coin comes 9 closer, 18 a second, which matches 0.3 a frame at 60
        // frames a second.
        Assert.Equal(z - 9, coin.position.z, 1);
        // Steps into the coin's lane just in time: the ball moves 0.25 a frame, the coin 0.3.
        Until(() => coin.position.z < 1.2f * System.Math.Abs(coin.position.x));
        // The wait above stops with the coin 1.2·|x| away on z, which it closes in 1.2·|x|/18 =
        // |x|/15 seconds, the same time the ball needs to cover |x| at 15 a second; a coin at x 3
        // is met after 0.2 seconds.
        Do((coin.position.x > 0 ? "hold D " : "hold A ") + (System.Math.Abs(coin.position.x) / 15));
        // Unity's overloaded == makes a destroyed transform compare equal to null, so this waits
        // up to a second for the pickup.
        Until(() => coin == null, 1);
        Assert.False(GameController.isGameover);
        Assert.Equal(1, GameController.money);
        Assert.Equal(1, PlayerPrefs.GetInt("Money"));
        Assert.Contains("coin_pickup", AudioSource.played);
    }

    [Fact]
    public void Crash_EndsTheRun_SquashesTheBall_SavesTheBest()
    {
        Menu();
        Crash();
        // Crash already waited one second; 1.5 more reach the end screen.
        Do("wait 1.5");
        Assert.True(GameController.onEndScreen);
        Assert.Equal(1, GameController.numPlays);
        // A y scale of 0.05 is the squashed ball.
        Assert.Equal(0.05f, Object.FindObjectOfType<Player>().transform.localScale.y, 3);
        int best = GC.score;
        Assert.True(best > 0);
        Assert.Equal(best, PlayerPrefs.GetInt("Highscore"));
        Assert.Contains("buttons: play settings leaderboard", Host.Screen());
        // Launch without fresh keeps PlayerPrefs, so the menu's best text after the relaunch comes
        // from the saved highscore.
        Launch();
        Menu();
        Assert.Equal("Best " + best, UI.mHighscore.text);
    }

    [Fact]
    public void Restart_PlayOnTheEndScreenReloadsTheScene()
    {
        Menu();
        Crash();
        // Holding the first UIManager lets NotSame show a new scene was loaded, since UI finds
        // whichever instance is current.
        UIManager first = UI;
        Do("click play", "wait 0.5");
        Assert.NotSame(first, UI);
        Assert.False(GameController.isGameover || GameController.isStarted || GameController.onEndScreen);
        Assert.Equal(0, GC.score);
        // This is only the first play, so no interstitial line may be printed.
        Assert.DoesNotContain("[ad] interstitial shown", printed.ToString());
    }

    [Fact]
    public void FreePrize_TapOpensTheBox_PaysCoins_PlayClosesIt()
    {
        Menu();
        Crash();
        Do("click freeprize", "wait 0.5");
        Assert.True(GameController.onPrizeScreen);
        // A tap at 270, 480 opens the box; 1.6 seconds later the prize object is gone and the
        // payout is in money.
        Do("tap 270 480", "wait 1.6");
        Assert.Null(GameObject.FindGameObjectWithTag("Prize"));
        Assert.InRange(GameController.money, 30, 50);
        Assert.Equal(GameController.money, PlayerPrefs.GetInt("Money"));
        Assert.Equal(GameController.money.ToString(), UI.prizeText.text);
        // Flying coin objects are still in the scene; two seconds later their sound has played.
        Assert.NotEmpty(Object.FindObjectsOfType<Coin>());
        Do("wait 2");
        Assert.Contains("coin_fly", AudioSource.played);
        Assert.True(GameController.hasOpenedPrize);
        // Play on the prize screen clears the prize flags and hides the text.
        Do("click play");
        Assert.False(GameController.onPrizeScreen || GameController.hasOpenedPrize || UI.prizeTextContainer.activeSelf);
    }

    [Fact]
    public void DoubleCoins_RewardedAdDoublesThePayout()
    {
        Menu();
        Crash();
        // After the UpArrow press and four seconds, money holds the single payout, kept as paid.
        Do("click freeprize", "wait 0.5", "press UpArrow", "wait 4");
        int paid = GameController.money;
        Do("click double");
        Assert.Contains("[ad] rewarded video shown", printed.ToString());
        Assert.Equal(2 * paid, GameController.money);
        Assert.Equal(2 * paid, PlayerPrefs.GetInt("Money"));
        Assert.Equal((2 * paid).ToString(), UI.prizeText.text);
        // The rewarded video is loaded again after being shown.
        Assert.True(UI.adManager.rewardBasedVideo.IsLoaded());
    }

    [Fact]
    public void FreeCoins_OnTheEndScreenRewardedAdOpensTheFreePrizeScreen()
    {
        Menu();
        Crash();
        // The offer shows on the end screen once the play count is back at 0: the left arrow opens
        // the free prize screen under settings, and back returns to the end screen.
        Do("click settings", "press LeftArrow", "click back", "wait 1");
        // The play count must be 0 here for the free coins offer to appear.
        Assert.Equal(0, GameController.numPlays);
        Do("click freecoins");
        Assert.True(UI.gotFreeCoins);
        Assert.Contains("[ad] rewarded video shown", printed.ToString());
        Assert.True(GameController.onPrizeScreen);
        Assert.False(GameController.onEndScreen);
        // The free coins path leaves two prize-tagged objects in the scene.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Prize").Length);
    }

    [Fact]
    public void WinSkin_UnlocksARandomLockedSkin_PlayAppliesIt()
    {
        // 150 saved coins clear the cost of a win, which takes 100, so 50 remain afterwards.
        SavePrefs(("Money", 150));
        Launch();
        Menu();
        Crash();
        Do("click winprize", "wait 0.5", "press UpArrow", "wait 2");
        ShopItem won = TweenManager.pickedItem;
        // Skin 0 starts unlocked, so a won skin has an ID above 0.
        Assert.True(won.ID > 0);
        Assert.False(won.IsLocked);
        // An unlock is saved as 1 under the skin's ID as key.
        Assert.Equal(1, PlayerPrefs.GetInt(won.ID.ToString()));
        Assert.Equal(50, PlayerPrefs.GetInt("Money"));
        Assert.Equal(won.name, UI.ballSelectText.text);
        Do("click play");
        Assert.Equal(won.material, Object.FindObjectOfType<Player>().GetComponent<MeshRenderer>().material);
        // The skin must still be worn three seconds into the run, not only when play is clicked.
        Do("wait 3");
        Assert.Equal(won.material, Object.FindObjectOfType<Player>().GetComponent<MeshRenderer>().material);
        Do("click skins");
        Assert.False(UI.shopController.items[won.ID].IsLocked);
        Assert.Contains(Object.FindObjectsOfType<ShopItemPrefab>(), b => b.item == won && b.GetComponent<MeshRenderer>().material == won.material);
    }

    [Fact]
    public void Shop_BrowsesSkins_LockedBlockPlay_PlayPicksAnUnlockedOne()
    {
        // Key "2" set to 1 unlocks the skin with ID 2 before launch, leaving ID 1 locked.
        SavePrefs(("2", 1));
        Launch();
        Menu();
        Do("click skins");
        Assert.True(GameController.inShop);
        // Two RightArrow presses focus item 1, named Lava, which is locked, so play is refused.
        Do("press RightArrow", "press RightArrow", "wait 0.6");
        Assert.Equal(1, UI.shopController.focusedItem);
        Assert.Equal("Lava", UI.ballSelectText.text);
        Assert.Equal("refused: play can't be clicked now", Host.Run("click play"));
        // A swipe of -60 moves the focus on to the unlocked item 2.
        Do("swipe -60", "wait 0.1");
        Assert.Equal(2, UI.shopController.focusedItem);
        Do("click play");
        Assert.False(GameController.inShop);
        Assert.Equal(2, PlayerPrefs.GetInt("FocusedItem"));
        Launch();
        Do("wait 0.1");
        // Right after the relaunch, before the menu, the ball already wears the saved focused
        // skin, named Ocean.
        Assert.Equal("Ocean", Object.FindObjectOfType<Player>().GetComponent<MeshRenderer>().material.name);
        Menu();
        Do("click skins", "click back");
        Assert.False(GameController.inShop || UI.shopController.shopCam.activeSelf);
        // Reopening the shop must not add skin buttons: there is one ShopItemPrefab per item.
        Do("wait 1", "click skins");
        Assert.Equal(UI.shopController.items.Count, Object.FindObjectsOfType<ShopItemPrefab>().Length);
    }

    [Fact]
    public void Settings_ItemsPopIn_SoundTurnsOffAndStaysOff_BackRestoresTheMenu()
    {
        Menu();
        Do("click settings", "wait 0.5");
        Assert.True(GameController.onSettingsScreen);
        // Settings items pop in to full scale within 0.5 seconds and shrink to zero once back is
        // clicked.
        Assert.Equal(Vector3.one, UI.soundButton.transform.localScale);
        Do("click sound");
        Assert.Equal(0, GameController.soundOn);
        AudioSource.played.Clear();
        Do("click facebook");
        // With sound off, clicking a button no longer plays the click sound.
        Assert.DoesNotContain("click", AudioSource.played);
        Assert.Contains("[browser] https://www.facebook.com/examplestudio/", printed.ToString());
        Do("click back", "wait 0.5");
        Assert.False(GameController.onSettingsScreen);
        Assert.Equal(Vector3.zero, UI.soundButton.transform.localScale);
        Assert.StartsWith("buttons: play skins settings", Host.Screen().Split('\n')[1]);
        // The Sound pref survives the relaunch, so soundOn is still 0 before the menu appears.
        Launch();
        Assert.Equal(0, GameController.soundOn);
        Menu();
        Do("click settings", "wait 0.5", "click sound");
        // Clicking sound again turns it back on and saves 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void Pause_FreezesTimeUnderTheOverlay_PauseAgainResumes()
    {
        Menu();
        Do("click play", "wait 0.5", "click pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(UI.overlayPanel.activeSelf);
        float z = Object.FindObjectOfType<Car>().transform.position.z;
        Do("wait 1");
        // A paused second leaves the car's z unchanged, so traffic moves by scaled time.
        Assert.Equal(z, Object.FindObjectOfType<Car>().transform.position.z);
        Do("click pause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(UI.overlayPanel.activeSelf);
        Do("wait 0.1");
        Assert.True(Object.FindObjectOfType<Car>().transform.position.z < z);
    }

    [Fact]
    public void Purchases_GoToBillingWhichAnswersUnpaid_NothingChanges()
    {
        // The restore line is printed by the constructor's launch, before any command.
        Assert.Contains("[billing] restored: nothing", printed.ToString());
        Menu();
        Do("click settings", "wait 0.5", "click removeads", "click back", "wait 0.5", "click skins", "click unlockall");
        Assert.Contains("[billing] dodgyroad_noads: not paid", printed.ToString());
        Assert.Contains("[billing] dodgyroad_unlockallskins: not paid", printed.ToString());
        Assert.Equal(0, GameController.isNoAds);
        Assert.Equal(0, PlayerPrefs.GetInt("isNoAds"));
        // Every skin but the default stays locked and remove ads stays clickable.
        Assert.True(UI.shopController.items.Skip(1).All(s => s.IsLocked));
        Assert.True(UI.removeAdsButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void Leaderboard_ShowsTheReportedBest_NotSignedInTheTapSignsIn()
    {
        Menu();
        Crash();
        Do("click leaderboard");
        Assert.Contains("[leaderboard dodgyroad_leaderboard] " + GC.highscore, printed.ToString());
        // Once signed out, a leaderboard click signs in instead of reporting, so only one
        // leaderboard line is printed.
        NPBinding.GameServices.LocalUser.SignOut();
        Do("click leaderboard");
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Assert.Single(printed.ToString().Split('\n'), l => l.StartsWith("[leaderboard"));
    }

    [Fact]
    public void Banner_ShownOnSettingsAndShop_HiddenElsewhere_PauseShowsItForAFrame()
    {
        BannerView banner() => UI.adManager.bannerView;
        Menu();
        Assert.False(banner().showing);
        Do("click settings");
        Assert.True(banner().showing);
        Do("click back");
        Assert.False(banner().showing);
        Do("wait 0.5", "click skins");
        Assert.True(banner().showing);
        Do("click back", "wait 0.5", "click play", "wait 0.3");
        // Clicks.Click is called directly so no frame runs before the check: the banner shows at
        // once on pause and is hidden again one frame later.
        Assert.Null(Clicks.Click("pause"));
        Assert.True(banner().showing);
        Do("wait 0.0167");
        Assert.False(banner().showing);
    }

    [Fact]
    public void Effects_ClickHornEngineVolumeCoinSoundsPoliceLight()
    {
        Menu();
        // Car sound sits at 0.05 volume on the menu and rises to 1 once play starts.
        Assert.Equal(0.05f, Object.FindObjectOfType<Car>().GetComponent<AudioSource>().volume);
        AudioSource.played.Clear();
        Do("click play", "wait 0.1");
        Assert.Equal("click", AudioSource.played.First());
        Assert.Equal(1, Object.FindObjectOfType<Car>().GetComponent<AudioSource>().volume);
        // Waits up to 20 seconds of play for a horn.
        Until(() => AudioSource.played.Contains("horn"), 20);
        PoliceLight police = Object.FindObjectOfType<PoliceLight>();
        // The light's intensity follows sin(t·10)·3 of level time: at t 0.1 that is sin(1)·3,
        // about 2.52.
        Assert.Equal(Mathf.Sin(Time.timeSinceLevelLoad * 10) * 3, police.mLight.intensity, 3);
        // Each police car has its own light.
        Assert.NotSame(GC.cars[1].GetComponent<PoliceLight>().mLight, police.mLight);
        // With Sound saved as 0, a car's volume is 0 one frame after the relaunch.
        SavePrefs(("Sound", 0));
        Launch();
        Do("wait 0.0167");
        Assert.Equal(0, Object.FindObjectOfType<Car>().GetComponent<AudioSource>().volume);
    }
}
