/*
 * Builds scene 0 from code whenever the scene is loaded. Build creates the cameras, light,
 * templates under an inactive Prefabs root, the managers and the UI tree, then fills each script's
 * inspector fields with references to the others. Make creates every object from a name, parent,
 * position and component list. UI adds a RectTransform, and Button, Bar and Text add UI components
 * on top of it. UI positions decide what Clicks.CanClick accepts: an object with x outside 0 to
 * 540 or y outside 0 to 960, an inactive one or one scaled to zero starts unclickable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// Builds scene 0 in code, as the scene file would: every object that a script looks up or that an
/// inspector field names, with plain values. World objects are placed in units; UI objects in
/// screen pixels (540 x 960). Prefabs are children of the inactive "Prefabs" root.
/// </summary>
public static class SceneBuilder
{
    // The skins are assets: made once, they outlive a scene load.
    static List<ShopItem> skins;

    public static void Build()
    {
        // The plug-in's settings: the two products in the order UIManager reads them.
        NPSettings.Billing.Products = new List<BillingProduct>
        {
            new BillingProduct { ProductIdentifier = "dodgyroad_noads" },
            new BillingProduct { ProductIdentifier = "dodgyroad_unlockallskins" },
        };
        // The skins are built only on the first load. Later loads hand the same ShopItem objects
        // to the new ShopController, so a skin unlocked by clearing IsLocked stays unlocked after
        // a reload in the same run.
        skins ??= MakeSkins();

        // The main camera sits 10 units up and 20 back; it is the one given to shop.mainCam.
        var camera = Make("Main Camera", null, new Vector3(2.9f, 10, -20), typeof(Camera));
        var light = Make("Directional Light", null, Vector3.zero, typeof(Light));
        // Deactivating this root makes every template below it inactive in the hierarchy, so the
        // templates serve only as sources.
        Transform prefabs = Make("Prefabs", null, Vector3.zero).transform;
        prefabs.gameObject.SetActive(false);

        // These names are what Host.Screen prints under sounds. SoundManager gets the array in
        // this order, and clips[2], engine, is also each car's own clip.
        var clips = new AudioClip[6];
        string[] clipNames = { "click", "horn", "engine", "prize_open", "coin_pickup", "coin_fly" };
        for (int i = 0; i < clips.Length; i++) clips[i] = new AudioClip { name = clipNames[i] };

        var road = Make("road", prefabs, Vector3.zero, typeof(Road));
        var cars = new List<GameObject>();
        // The order matters: cars[1] is the police car that gets the siren, and gc.cars keeps this
        // order.
        foreach (string carName in new[] { "sedan", "police_car", "school_bus", "pickup", "monster_truck" })
        {
            var car = Make(carName, prefabs, Vector3.zero, typeof(Car), typeof(AudioSource), typeof(Collider));
            car.tag = "Obstacle";
            car.GetComponent<AudioSource>().clip = clips[2];
            // The boxes are centred on the car, and the ball's box is 0.8 wide. Collider.Overlaps
            // uses strict comparisons, so a sedan and the ball are clear on x once their centres
            // are at least 1.1 apart (0.7 + 0.4). For the monster truck the gap is 2.2 (1.8 +
            // 0.4).
            car.GetComponent<Collider>().size = carName == "monster_truck" ? new Vector3(3.6f, 4, 5) : new Vector3(1.4f, 4, 4);
            cars.Add(car);
        }
        // The siren is a child light one unit above the police car, reached through
        // PoliceLight.mLight.
        var police = cars[1].AddComponent<PoliceLight>();
        police.mLight = Make("siren", cars[1].transform, new Vector3(0, 1, 0), typeof(Light)).GetComponent<Light>();
        police.startFade = 3;

        var roadCoin = Make("coin_collectable", prefabs, Vector3.zero, typeof(Collectable), typeof(Collider));
        var title = Make("title", prefabs, Vector3.zero);
        // The Prize tag and a 2-unit box make the prize hittable by Physics.Raycast, which tests
        // every enabled collider.
        var prize = Make("prize_box", prefabs, Vector3.zero, typeof(Collider), typeof(FreePrize));
        prize.tag = "Prize";
        prize.GetComponent<Collider>().size = new Vector3(2, 2, 2);
        // The flying coin is a UI object, so its position is in screen pixels, unlike the road
        // coin, which is placed in world units.
        var flyingCoin = UI("coin", prefabs, 0, 0, typeof(Image), typeof(Coin), typeof(AudioSource));
        var shopBall = Make("shop_ball", prefabs, Vector3.zero, typeof(ShopItemPrefab), typeof(MeshRenderer));

        var gc = Make("GameController", null, Vector3.zero, typeof(GameController)).GetComponent<GameController>();
        var sound = Make("SoundManager", null, Vector3.zero, typeof(SoundManager), typeof(AudioSource)).GetComponent<SoundManager>();
        sound.clips = clips;

        var swipeControl = Make("SwipeControl", null, new Vector3(0, 0.5f, 0), typeof(QuickSwipe));
        // The ball is a child of SwipeControl: a drag moves SwipeControl along x, the ball moves
        // with it, and the end of the drag calls Player.CheckIfDead.
        var player = Make("Player", swipeControl.transform, new Vector3(0, 0.5f, 0), typeof(Player), typeof(MeshRenderer), typeof(AudioSource), typeof(Collider)).GetComponent<Player>();
        player.swipeControl = swipeControl;
        // The crash clip is an asset of its own, not one of the six shared clips.
        player.GetComponent<AudioSource>().clip = new AudioClip { name = "crash" };
        player.GetComponent<Collider>().size = new Vector3(0.8f, 0.8f, 0.8f);
        swipeControl.GetComponent<QuickSwipe>().onSwipeAction = player.CheckIfDead;

        var ads = Make("AdManager", null, Vector3.zero, typeof(AdManager)).GetComponent<AdManager>();
        // isTestingAds is private, so reflection sets it; the string has to match the field name
        // exactly.
        SetPrivate(ads, "isTestingAds", true);
        var tweens = Make("TweenManager", null, Vector3.zero, typeof(TweenManager)).GetComponent<TweenManager>();
        tweens.unlockables = new List<ShopItem>();
        tweens.shopItemPrefab = shopBall.GetComponent<ShopItemPrefab>();

        // The shop sits at y 600, far above the road. The shop camera looks from z -4 at the ball
        // container and the shop at z 6, ten units ahead.
        var shop = Make("ShopController", null, new Vector3(0, 600, 6), typeof(ShopController)).GetComponent<ShopController>();
        var shopCam = Make("ShopCamera", null, new Vector3(0, 600, -4), typeof(Camera));
        var ballContainer = Make("BallContainer", shopCam.transform, new Vector3(0, 600, 6), typeof(QuickSwipe));
        // Ending a swipe in the shop calls RoundShopPosition after the drag has moved the
        // container.
        ballContainer.GetComponent<QuickSwipe>().onSwipeAction = shop.RoundShopPosition;
        shopCam.SetActive(false);

        // The UI: the menu under panel, below the first Canvas of UIManager; the overlay on its own canvas.
        var ui = Make("UIManager", null, Vector3.zero, typeof(UIManager)).GetComponent<UIManager>();
        var canvas = UI("Canvas", ui.transform, 0, 0, typeof(Canvas));
        var panel = UI("panel", canvas.transform, 0, 0).transform;
        var overlayCanvas = UI("OverlayCanvas", null, 0, 0, typeof(Canvas), typeof(CanvasGroup));
        // The overlay panel is centred on the 540 x 960 screen and opaque black.
        var overlayPanel = UI("OverlayPanel", overlayCanvas.transform, 270, 480, typeof(Image));
        overlayPanel.GetComponent<Image>().color = new Color(0, 0, 0, 1);

        ui.gc = gc;
        ui.shopController = shop;
        ui.adManager = ads;
        ui.tweenManager = tweens;
        ui.overlayCanvas = overlayCanvas;
        ui.overlayPanel = overlayPanel;
        ui.panel = panel.gameObject;
        ui.playButton = Button("play", panel, 270, 96);
        ui.pickSkinButton = Button("skins", panel, 430, 96);
        ui.settingsButton = Button("settings", panel, 110, 96);
        // A y of -300 is below the screen, so CanClick refuses the leaderboard button until
        // something moves it into 0 to 960.
        ui.leaderboardButton = Button("leaderboard", panel, 430, -300);
        ui.pauseButton = Button("pause", panel, 500, 920);
        // Pause and back start inactive, so neither is clickable nor listed by Host.Screen at
        // first.
        ui.pauseButton.SetActive(false);
        ui.backButton = Button("back", panel, 40, 920);
        ui.backButton.SetActive(false);

        // The end-screen bars, 200 pixels off the left edge until MoveBars slides them in.
        ui.freePrizeBar = Bar("freePrizeBar", panel, false);
        // The bar buttons sit at x -30 inside bars at -200, both left of the screen, so CanClick
        // refuses them until they reach x 0 or more. winPrizeBar is the only bar created active.
        ui.freePrizeButton = Button("freeprize", ui.freePrizeBar.transform, -30, 500);
        ui.winPrizeBar = Bar("winPrizeBar", panel, true);
        ui.winPrizeButton = Button("winprize", ui.winPrizeBar.transform, -30, 400);
        ui.doubleBar = Bar("doubleBar", panel, false);
        ui.watchAdButton = Button("double", ui.doubleBar.transform, -30, 300);
        ui.freeCoinsBar = Bar("freeCoinsBar", panel, false);
        // freeCoinsBar has no child button: the Button goes on the bar itself, which is also the
        // object Clicks tests for freecoins.
        ui.freeCoinsBar.AddComponent<Button>();

        // The settings items start scaled to zero; OpenSettings pops them in.
        ui.soundButton = Button("sound", panel, 270, 600);
        ui.soundButton.transform.localScale = Vector3.zero;
        // The SettingsItemButton sits on the sound button's own object, and the sound click calls
        // ToggleSound on that component.
        ui.settingsButtons = new List<SettingsItemButton> { ui.soundButton.AddComponent<SettingsItemButton>() };
        // facebookButton holds the FacebookButton component, not the object, so Clicks takes its
        // gameObject.
        ui.facebookButton = Button("facebook", panel, 270, 500).AddComponent<FacebookButton>();
        ui.removeAdsButton = Button("removeads", panel, 270, 400);
        ui.removeAdsButton.transform.localScale = Vector3.zero;
        ui.shopButtons = new List<ShopItemButton>();

        // score and best share scoreContainer, so deactivating the container hides both from
        // Host.Screen.
        ui.scoreContainer = UI("scoreContainer", panel, 270, 850);
        ui.mScore = Text("score", ui.scoreContainer.transform, 270, 850);
        ui.mHighscore = Text("best", ui.scoreContainer.transform, 270, 800);
        ui.coinIcon = UI("coinIcon", panel, 40, 920);
        ui.coinIcon.SetActive(false);
        // The money text is a child of coinIcon, so it is hidden while the icon is inactive.
        ui.mMoney = Text("money", ui.coinIcon.transform, 80, 920);
        ui.prizeTextContainer = UI("prizeTextContainer", panel, 270, 700);
        ui.prizeTextContainer.SetActive(false);
        ui.prizeText = Text("prize", ui.prizeTextContainer.transform, 270, 700);
        ui.ballSelectTextContainer = UI("ballSelectTextContainer", panel, 270, 700);
        ui.ballSelectTextContainer.SetActive(false);
        ui.ballSelectText = Text("ball", ui.ballSelectTextContainer.transform, 270, 700);
        // Placed under ballSelectTextContainer, the unlock-all button is active in the hierarchy
        // only while that container is.
        ui.unlockAllSkinsButton = Button("unlockall", ui.ballSelectTextContainer.transform, 270, 180);
        ui.tutorialBar = UI("tutorialBar", panel, 270, 300);
        ui.tutorialSwiper = UI("tutorialSwiper", ui.tutorialBar.transform, 90, 300);
        // tutStart is the swiper's own starting point, and tutEnd lies 360 pixels to its right.
        ui.tutStart = new Vector3(90, 300, 0);
        ui.tutEnd = new Vector3(450, 300, 0);
        ui.freePrizes = new[] { prize };
        ui.coin = flyingCoin;
        ui.title = title;

        // GameController gets the road, car and road-coin templates from under Prefabs.
        gc.road = road;
        gc.cars = cars.ToArray();
        gc.uiManager = ui;
        gc.coin = roadCoin;
        gc.title = title;

        ads.tweenManager = tweens;
        ads.uiManager = ui;

        // The shop gets the shared skin list, whose indexes equal the skins' IDs.
        shop.items = skins;
        shop.shopItemPrefab = shopBall.GetComponent<ShopItemPrefab>();
        shop.shopCam = shopCam;
        shop.mainCam = camera.GetComponent<Camera>();
        shop.uiManager = ui;
        shop.ballContainer = ballContainer;
        shop.player = player;
        shop.adManager = ads;
        shop.tweenManager = tweens;
        shop.light = light.GetComponent<Light>();
    }

    // Item 0 is unlocked; the others are authored locked.
    static List<ShopItem> MakeSkins()
    {
        // Every skin shares this one locked material, and each also has its own material named
        // after it.
        var locked = new Material { name = "locked" };
        var list = new List<ShopItem>();
        string[] names = { "Classic", "Lava", "Ocean", "Gold" };
        for (int i = 0; i < names.Length; i++)
            list.Add(new ShopItem { name = names[i], ID = i, material = new Material { name = names[i] }, lockedMat = locked, IsLocked = i > 0 });
        return list;
    }

    static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
    {
        var g = new GameObject(name, components);
        // The parent is set before the position is assigned.
        g.transform.parent = parent;
        g.transform.position = position;
        return g;
    }

    static GameObject UI(string name, Transform parent, float x, float y, params Type[] components)
    {
        // RectTransform comes first so the object's transform is a RectTransform, which
        // TextMeshProUGUI.rectTransform casts to.
        var all = new List<Type> { typeof(RectTransform) };
        all.AddRange(components);
        return Make(name, parent, new Vector3(x, y, 0), all.ToArray());
    }

    /// <summary>
    /// A button is an Image plus a Button, which is interactable by default.
    /// </summary>
    static GameObject Button(string name, Transform parent, float x, float y) => UI(name, parent, x, y, typeof(Image), typeof(Button));

    static GameObject Bar(string name, Transform parent, bool active)
    {
        var bar = UI(name, parent, -200, 0, typeof(Image), typeof(Bar));
        bar.SetActive(active);
        return bar;
    }

    static TextMeshProUGUI Text(string name, Transform parent, float x, float y) => UI(name, parent, x, y, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

    // A private serialized field, set as the inspector would.
    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
