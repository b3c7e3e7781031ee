/*
 * Drives the menus and end-of-round screens by reading and writing the static flags on
 * GameController, which act as shared screen state. Each frame, Update refreshes the score texts,
 * shows or hides the ad banner, sweeps the tutorial hand and, through CheckEndGame and MoveBars,
 * slides bars and buttons into place once the round is over. Button handlers such as StartGame,
 * OpenSettings, the prize screens and the back button change those flags and tween buttons on or
 * off screen with DOTween, so later frames act on the new state. Billing events are handled while
 * the component is enabled and save no-ads and skin unlocks to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins.LocalUser;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;
using VoxelBusters.Utility;
using System.Collections.Generic;
public class UIManager : MonoBehaviour
{
    public GameController gc;
    public ShopController shopController;
    /// <summary>
    /// Static and set in Start; MoveBars uses its pixel height to stack the bars.
    /// </summary>
    public static Camera cam;
    public GameObject playButton, pickSkinButton, shopButton, leaderboardButton, settingsButton, freePrizeButton, winPrizeButton, watchAdButton, soundButton, removeAdsButton, unlockAllSkinsButton, freePrizeBar, winPrizeBar, doubleBar, freeCoinsBar, overlayCanvas, overlayPanel;
    public Image panelImage;
    public GameObject backButton, pauseButton;
    public GameObject[] freePrizes;
    public TextMeshProUGUI mHighscore, mMoney, mScore, prizeText, ballSelectText;
    public AdManager adManager;
    public GameObject prizeTextContainer, panel;
    public TweenManager tweenManager;
    public GameObject scoreContainer, coin, title, ballSelectTextContainer, coinIcon, tutorialBar, tutorialSwiper;
    /// <summary>
    /// Per-round flags, set when a reward video is shown and cleared in RestartGame. MoveBars uses
    /// them to hide the free-coins and double bars once one reward was taken.
    /// </summary>
    public bool gotDoubleCoins, gotFreeCoins;
    public List<ShopItemButton> shopButtons;
    public List<SettingsItemButton> settingsButtons;
    public FacebookButton facebookButton;
    /// <summary>
    /// Only the x distance between these two points is used, as the swing width of the tutorial
    /// hand.
    /// </summary>
    public Vector3 tutStart, tutEnd;

    void Start()
    {
        cam = FindObjectOfType<Camera>();
        // overlayPanel and overlayCanvas are separate objects: the panel is toggled, and the
        // canvas's CanvasGroup alpha is faded.
        panelImage = overlayPanel.GetComponent<Image>();

        scoreContainer.SetActive(false);
        title = GameObject.Find("title(Clone)");
        // Builds the unlockable list at start-up, before CheckEndGame refreshes it again on the
        // end screen.
        shopController.RefreshUnlockableList();

      
       
    }

    // Update is called once per frame
    void Update()
    {
        // Keyboard test shortcut that opens the free prize screen without a touch.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            FreePrizeScreen();

        }
        // Runs every frame, so the end-of-round layout keeps being applied for as long as
        // isGameover stays true.
        CheckEndGame();

        mScore.text = gc.score.ToString();
        mHighscore.text = "Best " + gc.highscore;
        mMoney.text = GameController.money.ToString();


        // When ads are on, the banner shows only on the settings, shop and purchase screens and is
        // hidden everywhere else. Once isNoAds is 1, neither branch runs.
        if (GameController.isNoAds == 0 && (GameController.onSettingsScreen || GameController.inShop || GameController.onPurchaseScreen || GameController.onSettingsScreen))
        {
            adManager.bannerView.Show();
        }
        else if (GameController.isNoAds == 0)
        {
            adManager.bannerView.Hide();
        }
        if (!GameController.isStarted)
        {
            // PingPong moves x back and forth between 90 and 90 plus the tutorial width at 240
            // units per second. For example, a width of 300 gives x going 90 to 390 and back, each
            // sweep taking 1.25 seconds.
            tutorialSwiper.transform.position = new Vector3(Mathf.PingPong(Time.time * 240, tutEnd.x - tutStart.x) + 90, tutorialSwiper.transform.position.y, 0);
        }
    }

    /// <summary>
    /// Fades the overlay to full opacity, then reloads the first scene in the build list. The
    /// overlay panel is activated first so the fade is visible.
    /// </summary>
    IEnumerator FadeOut()
    {
        CanvasGroup cg = overlayCanvas.GetComponent<CanvasGroup>();
        overlayPanel.SetActive(true);
        cg.alpha = 0;
        while (cg.alpha < 1)
        {
            // Adds four times the frame time per step, so the fade takes about a quarter second.
            // At 60 fps each step adds about 0.067, giving roughly 15 steps.
            cg.alpha += Time.deltaTime * 4;
            yield return new WaitForSeconds(Time.deltaTime);
            Debug.Log(cg.alpha);
        }

        SceneManager.LoadScene(0);
        yield return null;
    }

    /// <summary>
    /// Resets the round flags, may show an interstitial ad, and fades out to reload the scene. The
    /// scene reload starts the next round.
    /// </summary>
    public void RestartGame()
    {
        GameController.isStarted = false;
        GameController.onEndScreen = false;
        gotFreeCoins = false;
        gotDoubleCoins = false;
        foreach (Car c in FindObjectsOfType<Car>())
        {
            Destroy(c);
        }
       
        panel.SetActive(false);
        overlayPanel.SetActive(true);
        // Shows an interstitial when numPlays is a multiple of three, which includes zero, as set
        // by FreePrizeScreen. Ads must be on and the ad loaded.
        if (GameController.numPlays % 3 == 0 && GameController.isNoAds == 0 && adManager.interstitial.IsLoaded())
        {
            adManager.interstitial.Show();
        }
        StartCoroutine(FadeOut());
      
    }

    /// <summary>
    /// Handles the play button. After a game over, it leaves the prize screen, or picks the
    /// unlocked skin and restarts, or simply restarts. Before a game, it begins play. It does
    /// nothing while in the shop.
    /// </summary>
    public void StartGame()
    {
        
        if (GameController.isGameover && !GameController.inShop)
        {
           
            if (GameController.onPrizeScreen)
            {
               
                GameController.onPrizeScreen = false;
                DisableOverlay();
                prizeTextContainer.SetActive(false);
                GameController.hasOpenedPrize = false;
                freePrizeButton.SetActive(false);
                doubleBar.SetActive(false);
                MoveBars();
                // Clears the coins shown by the prize animation so the next prize starts from
                // zero.
                tweenManager.coins = 0;
            }
            else if (GameController.onUnlockPrizeScreen)
            {
                shopController.ChooseSkin();
                GameController.onUnlockPrizeScreen = false;
                ballSelectTextContainer.SetActive(false);
                RestartGame();
                Debug.Log("hallo");
            }
            else if (GameController.isGameover && !GameController.inShop && !GameController.onUnlockPrizeScreen && !GameController.onPrizeScreen)
            {
                RestartGame();
            }
           
        }
        
        else if (!GameController.inShop)
        {
          
            // Setting isStarted also stops Update from moving the tutorial hand.
            GameController.isStarted = true;
            pauseButton.SetActive(true);
            scoreContainer.SetActive(true);


            DisableButton(playButton);
            DisableButton(settingsButton);
            DisableButton(pickSkinButton);
            tutorialBar.SetActive(false);

        }
    }

    /// <summary>
    /// Runs every frame from Update. While isGameover is set it lays out the bars and grows the
    /// score. Restoring the menu buttons also needs onEndScreen, which EnableBackButton and the
    /// prize screens clear so that the buttons stay hidden.
    /// </summary>
    void CheckEndGame()
    {
        if (GameController.isGameover)
        {
           
            MoveBars();
            pauseButton.SetActive(false);
            
            
            mScore.transform.DOScale(new Vector3(5, 5), 0.25f);
            mHighscore.transform.DOMoveX(mScore.rectTransform.position.x, 0.5f);
            if (GameController.onEndScreen)
            {
               
                shopController.RefreshUnlockableList();
                RestoreButton(playButton);
                RestoreButton(settingsButton);
                RestoreButton(leaderboardButton);
            }
            
        }

    }

    /// <summary>
    /// Lays out the end-of-round bars. It stacks every Bar 100 pixels apart below 60% of the camera
    /// height, then eases the relevant bars toward the right screen edge. It is called each frame,
    /// so the Lerp with deltaTime times 5 gives an eased slide.
    /// </summary>
    public void MoveBars()
    {

        

        Bar[] bars = FindObjectsOfType<Bar>();
        for (int i = 0; i < bars.Length; i++)
        {
            // For example, with a pixel height of 1920 the bars sit at y 1132, 1032, 932 and so
            // on.
            bars[i].transform.position = new Vector3(bars[i].transform.position.x, cam.pixelHeight *0.6f - (i * 100 + 20), 0);
        }

        // On an opened prize screen only the double-coins bar is handled, and the early return
        // skips the win-prize bar.
        if (GameController.onPrizeScreen && GameController.hasOpenedPrize)
        {
            if (!gotDoubleCoins && !gotFreeCoins)
            {
                doubleBar.SetActive(true);
            }
            else
            {
                doubleBar.SetActive(false);
            }
            doubleBar.transform.position = Vector3.Lerp(doubleBar.transform.position, new Vector3(Screen.width, doubleBar.transform.position.y, 0), Time.deltaTime * 5);
            // The button is first placed 30 pixels left of its bar, then eased toward 30 pixels
            // inside the screen edge, so it follows the bar as it slides.
            watchAdButton.transform.position = doubleBar.transform.position - new Vector3(30, 0, 0);
            watchAdButton.transform.position = Vector3.Lerp(watchAdButton.transform.position, new Vector3(Screen.width - 30, watchAdButton.transform.position.y, 0), Time.deltaTime * 5);
            return;
        }
        else if (GameController.numPlays >= 1 && GameController.onEndScreen)
        {
            if (freePrizeBar != null)
            {
                freeCoinsBar.SetActive(false);
                freePrizeBar.SetActive(true);
                freePrizeBar.transform.position = Vector3.Lerp(freePrizeBar.transform.position, new Vector3(Screen.width, freePrizeBar.transform.position.y, 0), Time.deltaTime * 5);
                freePrizeButton.transform.position = freePrizeBar.transform.position - new Vector3(30, 0, 0);
                freePrizeButton.transform.position = Vector3.Lerp(freePrizeButton.transform.position, new Vector3(Screen.width - 30, freePrizeButton.transform.position.y, 0), Time.deltaTime * 5);

            }
        }
        else if (GameController.onEndScreen && !gotFreeCoins && !gotDoubleCoins && adManager.rewardBasedVideo.IsLoaded())
        {
            freeCoinsBar.SetActive(true);
            freePrizeBar.SetActive(false);
            freeCoinsBar.transform.position = Vector3.Lerp(freeCoinsBar.transform.position, new Vector3(Screen.width, freeCoinsBar.transform.position.y, 0), Time.deltaTime * 5);
        }

        // The win-prize bar slides in either way. Its button is usable only with at least 100
        // coins, something left to unlock, and the end screen showing.
        if (tweenManager.unlockables.Count > 0 && GameController.money >= 100 && GameController.onEndScreen)
        {
            winPrizeButton.GetComponent<Button>().interactable = true;
            winPrizeBar.transform.position = Vector3.Lerp(winPrizeBar.transform.position, new Vector3(Screen.width, winPrizeBar.transform.position.y, 0), Time.deltaTime * 5);
            winPrizeButton.transform.position = winPrizeBar.transform.position - new Vector3(30, 0, 0);
            winPrizeButton.transform.position = Vector3.Lerp(winPrizeButton.transform.position, new Vector3(Screen.width - 30, winPrizeButton.transform.position.y, 0), Time.deltaTime * 5);
        } else
        {
            winPrizeButton.GetComponent<Button>().interactable = false;
            winPrizeBar.transform.position = Vector3.Lerp(winPrizeBar.transform.position, new Vector3(Screen.width, winPrizeBar.transform.position.y, 0), Time.deltaTime * 5);
            winPrizeButton.transform.position = winPrizeBar.transform.position - new Vector3(30, 0, 0);
            winPrizeButton.transform.position = Vector3.Lerp(winPrizeButton.transform.position, new Vector3(Screen.width - 30, winPrizeButton.transform.position.y, 0), Time.deltaTime * 5);
        }
    }

    //Restore buttons from off bottom of screen

    public void RestoreButton(GameObject button)
    {
        // Buttons rest higher, at a quarter of the screen height, in the shop, and at a tenth
        // elsewhere. The tween takes 0.25 seconds.
        if (GameController.inShop)
        {
            button.transform.DOMoveY(Screen.height / 4f, 0.25f);
        }
        else
        {
            button.transform.DOMoveY(Screen.height / 10f, 0.25f);
        }
    }

    //Move buttons off bottom of screen

    public void DisableButton(GameObject button)
    {
        // Minus 300 places the button below the bottom edge, off screen.
        button.transform.DOMoveY(-300, 0.25f);
    }

    public void DisableBars()
    {
        winPrizeBar.SetActive(false);
        freePrizeBar.SetActive(false);
        freeCoinsBar.SetActive(false);
        doubleBar.SetActive(false);
    }

    public void EnableBars()
    {
        // Bars are shown only after a game over. The win-prize bar and its button also need 100
        // coins.
        if (GameController.isGameover)
        {
            if (GameController.money >= 100)
            {
                winPrizeBar.SetActive(true);

            }
            freePrizeBar.SetActive(true);
            if(GameController.money >= 100)
            {
                winPrizeButton.SetActive(true);
            }
            
            freePrizeButton.SetActive(true);
        }
    }

    //Activate panel overlay

    public void EnableOverlay()
    {
        overlayPanel.SetActive(true);
        // Sets the CanvasGroup that FadeOut animates to a partial 0.75, dimming rather than hiding
        // the scene.
        overlayCanvas.GetComponent<CanvasGroup>().alpha = 0.75f;
    }

    //back button enable

    public void EnableBackButton()
    {
        tutorialBar.SetActive(false);
        backButton.SetActive(true);
        scoreContainer.SetActive(false);
        if (GameController.onEndScreen)
        {
            DisableButton(playButton);
            DisableButton(settingsButton);
            DisableButton(leaderboardButton);
            GameController.onEndScreen = false;
        }
        if (!GameController.isStarted)
        {
            DisableButton(pickSkinButton);
            DisableButton(settingsButton);
            DisableButton(playButton);
            GameController.onEndScreen = false;
        }
        if (GameController.inShop)
        {
            DisableButton(pickSkinButton);
            DisableButton(settingsButton);
        }
        
    }

    public void EnableScoreContainer()
    {
        scoreContainer.SetActive(true);
    }

    public void DisableOverlay()
    {
        
        overlayPanel.SetActive(false);
    }

    //back button disable
    //decides what to do depending on what screen you're on
    public void DisableBackButton()
    {
        
        backButton.SetActive(false);
        if (GameController.isNoAds == 0)
        {
            adManager.bannerView.Hide();
        }
        if (GameController.isGameover)
        {
            // Setting onEndScreen again lets CheckEndGame keep the end-screen buttons restored on
            // later frames.
            GameController.onEndScreen = true;

        }
        if (GameController.isGameover)
        {
            RestoreButton(playButton);
            RestoreButton(settingsButton);
            RestoreButton(leaderboardButton);
        }

        if (GameController.inShop)
        {
            // inShop is cleared only while the buttons are restored, so RestoreButton uses the
            // lower tenth-height position, and is then set back to true.
            GameController.inShop = false;
            playButton.GetComponent<Button>().interactable = true;
            RestoreButton(playButton);
            RestoreButton(settingsButton);
            RestoreButton(pickSkinButton);
            GameController.inShop = true;
            tutorialBar.SetActive(true);
        }

        if (GameController.onUnlockPrizeScreen)
        {
            ballSelectTextContainer.SetActive(false);
            // Leaving the unlock prize screen restarts the round, just as StartGame does.
            RestartGame();
        }
       
       
        if (GameController.onSettingsScreen)
        {
            GameController.onSettingsScreen = false;
            // Shrinks the settings-only buttons back to zero scale. ShowSettingsButton scales them
            // up again, and FacebookButton also starts at zero.
            soundButton.transform.localScale = Vector3.zero;
            facebookButton.transform.localScale = Vector3.zero;
            removeAdsButton.transform.localScale = Vector3.zero;
            RestoreButton(playButton);
            RestoreButton(settingsButton);
            // Before a game the skin button and tutorial come back. After a game over the
            // leaderboard button does.
            if (!GameController.isStarted)
            {
                RestoreButton(pickSkinButton);
                tutorialBar.SetActive(true);
            } else if (GameController.isGameover)
            {
                RestoreButton(leaderboardButton);
            }
        }

    }

    //freeze time and overlay
    public void PauseGame()
    {

        Debug.Log(Time.timeScale);
        // Toggles between paused and running using an exact check for a time scale of 1. Any other
        // time scale takes the resume branch and is set back to 1.
        if (Time.timeScale == 1)
        {
            EnableOverlay();
            Time.timeScale = 0;
        }
        else
        {
            DisableOverlay();
            Time.timeScale = 1;
            // Resuming also runs the back-button logic, which restores the buttons for whatever
            // screen flags are set.
            DisableBackButton();

        }
        if (GameController.isNoAds == 0)
        {
            adManager.bannerView.Show();
        }
    }

    //open settings

    public void OpenSettings()
    {
        tutorialBar.SetActive(false);
        EnableOverlay();
        DisableBars();
        EnableBackButton();
        DisableButton(playButton);
        DisableButton(settingsButton);
        DisableButton(leaderboardButton);
        // Clearing onEndScreen stops CheckEndGame from restoring the menu buttons behind the
        // settings screen. onSettingsScreen then makes Update show the banner.
        GameController.onEndScreen = false;
        GameController.onSettingsScreen = true;
        foreach (SettingsItemButton button in settingsButtons)
        {
            // Each call also pops the Facebook and remove-ads buttons, so those two are tweened
            // once per settings button.
            StartCoroutine(ShowSettingsButton(button, facebookButton, removeAdsButton));
        }
        if (GameController.isNoAds == 0)
        {
            adManager.bannerView.Show();
        }


    }

    public IEnumerator ShowShopButton(ShopItemButton button)
    {
        // Pops the button to 1.2 times its size over 0.2 seconds, then back to normal. The tweens
        // run on their own after the coroutine's single yield.
        button.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(()=> {
            button.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
        });
        yield return null;
    }

    public IEnumerator ShowSettingsButton(SettingsItemButton button, FacebookButton facebookButton, GameObject removeAdsButton)
    {
        button.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() => {
            button.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
        });

        facebookButton.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() =>
        {
            facebookButton.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
        });

        removeAdsButton.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() => {
           removeAdsButton.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
        });
        yield return null;
    }

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so re-enabling the component does not
    /// register them twice.
    /// </summary>
    void OnEnable()
    {
        // Register for billing events
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;


    }

    void OnDisable()
    {
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        // Only verified, completed purchases are acted on. Any other state is ignored.
        if (_transaction != null && _transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && _transaction.TransactionState == eBillingTransactionState.PURCHASED)
        {
            

            if (_transaction.ProductIdentifier == "dodgyroad_noads")
            {

                // Saving the flag to PlayerPrefs keeps ads off after a restart. The static flag
                // stops Update and RestartGame from touching ads in the current session.
                PlayerPrefs.SetInt("isNoAds", 1);
                PlayerPrefs.Save();
                GameController.isNoAds = 1;
                if (adManager.bannerView != null)
                {
                    adManager.bannerView.Destroy();
                    
                }
                removeAdsButton.GetComponent<Image>().color = Color.gray;
                removeAdsButton.GetComponent<Button>().interactable = false;
            }
            if (_transaction.ProductIdentifier == "dodgyroad_unlockallskins")
            {
                // Unlocks every shop item and saves each one under its list index as the key, for
                // example "0", "1", "2". This purchase also turns off ads.
                for (int i = 0; i < shopController.items.Count; i++)
                {
                    shopController.items[i].IsLocked = false;
                    PlayerPrefs.SetInt(i.ToString(), 1);
                }
                PlayerPrefs.SetInt("isNoAds", 1);
                PlayerPrefs.Save();
                GameController.isNoAds = 1;
                if (adManager.bannerView != null)
                {
                    adManager.bannerView.Destroy();
                }

                removeAdsButton.GetComponent<Image>().color = Color.gray;
                removeAdsButton.GetComponent<Button>().interactable = false;
                unlockAllSkinsButton.GetComponent<Image>().color = Color.gray;
                unlockAllSkinsButton.GetComponent<Button>().interactable = false;

            }

        }
    }
    /// <summary>
    /// Restored purchases only re-apply the no-ads product; skin unlocks are not handled here. The
    /// restore path also destroys the interstitial.
    /// </summary>
    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        // Process result
        Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error.GetPrintableString()));
        if (_transactions != null)
        {
            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));
            foreach (var _currentTransaction in _transactions)
            {
                Debug.Log("Product Identifier = " + _currentTransaction.ProductIdentifier);
                if (_currentTransaction.ProductIdentifier == "dodgyroad_noads")
                {
                    PlayerPrefs.SetInt("isNoAds", 1);
                    PlayerPrefs.Save();
                    GameController.isNoAds = 1;
                    if (adManager.bannerView != null)
                    {
                        adManager.bannerView.Destroy();
                    }
                    if (adManager.interstitial != null)
                    {
                        adManager.interstitial.Destroy();
                    }
                    if (removeAdsButton != null)
                    {
                        removeAdsButton.GetComponent<Image>().color = Color.gray;
                        removeAdsButton.GetComponent<Button>().interactable = false;
                    }

                }
            }
        }
    }

    public void PurchaseRemoveAds()
    {
        // Skips buying if product 0 or product 1 is already owned; otherwise it starts buying
        // product 0.
        if (NPBinding.Billing.IsProductPurchased(NPSettings.Billing.Products[0]) || NPBinding.Billing.IsProductPurchased(NPSettings.Billing.Products[1]))
        {
            return;
        }
        NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[0]);
    }

    /// <summary>
    /// Starts buying product 1 unless it is already owned.
    /// </summary>
    public void PurchaseUnlockAllSkins()
    {
        if (NPBinding.Billing.IsProductPurchased(NPSettings.Billing.Products[1]))
        {
            return;
        }
        NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[1]);
    }

    //Used after a game just to show you your earnings and if you have an unlockable to get
    public void FreePrizeScreen()
    {
        DisableBars();
        EnableOverlay();
        scoreContainer.SetActive(false);
        DisableButton(playButton);
        DisableButton(leaderboardButton);
        DisableButton(settingsButton);
        GameController.onPrizeScreen = true;
        // The integer Random.Range excludes its upper bound, so any index of freePrizes can be
        // picked. An empty array makes the index fail.
        GameObject prize = freePrizes[Random.Range(0, freePrizes.Length)];
        prize = Instantiate(prize, new Vector3(2.9f, 38.9f, -5.6f), Quaternion.Euler(10.7f, -58.4f, -11.2f));

        GameController.onEndScreen = false;

        // Resetting numPlays hides the free-prize bar in MoveBars until the count rises again. It
        // also makes the next RestartGame eligible for an interstitial.
        GameController.numPlays = 0;

        // The prize falls to y 10 in 0.25 seconds before JumpandExpand runs on it.
        prize.transform.DOMoveY(10, 0.25f).OnComplete(() =>
        {

            StartCoroutine(tweenManager.JumpandExpand(prize));
        });

    }

    //Used after you got 100 coins. Just used to show off the ball and let you open it.

    public void UnlockPrizeScreen()
    {
        DisableBars();

        DisableButton(playButton);
        DisableButton(leaderboardButton);
        DisableButton(settingsButton);
        scoreContainer.SetActive(false);
        GameObject prize = freePrizes[Random.Range(0, freePrizes.Length)];
        prize = Instantiate(prize, new Vector3(2.9f, 38.9f, -5.6f), Quaternion.Euler(10.7f, -58.4f, -11.2f));
        GameController.onUnlockPrizeScreen = true;
        GameController.onEndScreen = false;
        
        prize.transform.DOMoveY(10, 0.25f).OnComplete(() =>
        {

            StartCoroutine(tweenManager.JumpandExpand(prize));
        });

    }

    public void PlayRewardAd()
    {

        // The reward flag is set only when the ad will actually be shown. MoveBars then hides the
        // free-coins bar.
        if (GameController.onEndScreen && adManager.rewardBasedVideo.IsLoaded())
        {
            gotFreeCoins = true;
            adManager.rewardBasedVideo.Show();
        }
    }

    public void PlayDoubleAd()
    {
        if (GameController.onPrizeScreen && adManager.rewardBasedVideo.IsLoaded())
        {
            // Marks the double-coins reward as taken, so MoveBars hides the double bar.
            gotDoubleCoins = true;
            adManager.rewardBasedVideo.Show();
        }
    }

    static GameServiceViewClosed leaderboardViewClosed;

    static AuthenticationCompletion authenticationCompletion;

    /// <summary>
    /// When the user is signed in, this opens the all-time leaderboard. Otherwise it only starts
    /// sign-in, so a second tap is needed to open the board.
    /// </summary>
    public void ShowLeaderBoard()
    {
        if (NPBinding.GameServices.LocalUser.IsAuthenticated)
        {
            NPBinding.GameServices.ShowLeaderboardUIWithGlobalID("dodgyroad_leaderboard", eLeaderboardTimeScope.ALL_TIME, (string _error) =>
            {
                Debug.Log("Leaderboard view dismissed.");
                Debug.Log(string.Format("Error= {0}.", _error.GetPrintableString()));
            });
            Debug.Log("showing ldrboard");
        }
        else
        {
            Debug.Log("trying to log in");
            NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
            {
                if (_success)
                {
                    Debug.Log("Sign-In Successfully");
                    Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());

                }
                else
                {
                    Debug.Log("Sign-In Failed with error " + _error);
                }
            });


           
        }
    }


}
