/*
 * Holds the run state as static flags read by the other scripts (started, game over, which screen
 * is open, sound and no-ads settings, money), plus the score and high score, and spawns road
 * pieces, cars and the pickup coin. Awake loads the saved settings from PlayerPrefs. Start
 * requests billing products, runs the title animation, lays the road and places the first cars.
 * Update adds a pickup coin at each tenth point, and LateUpdate keeps the number of obstacles at
 * maxObs by adding a car one gap beyond the farthest car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using VoxelBusters.NativePlugins;

public class GameController : MonoBehaviour {
    public GameObject road;
    public GameObject[] cars;
    private Car[] spawnedCars;
    public UIManager uiManager;

    public static int soundOn;
    public float roadSpeed = 0.0001f;
    public float carSpeed = 40f;
    public GameObject coin;

    public static bool isGameover;
    public static bool isStarted;
    public static bool hasOpenedPrize;
    public static bool onTitleScreen = true;
    public float distanceBetweenCars = 10;

    public int score;
    public int highscore;
    public static int money;
    public static int numPlays;

    public static int isNoAds;

    public static bool inShop;
    public static bool onPrizeScreen;
    public static bool onUnlockPrizeScreen;
    public static bool onEndScreen;
    public static bool onPurchaseScreen;
    public static bool onSettingsScreen;
    public GameObject title;
    
    public  IEnumerator showTitleScreen(CanvasGroup cg)
    {
        uiManager.panel.SetActive(false);
        Color panelColor = uiManager.overlayPanel.GetComponent<Image>().color;
        uiManager.overlayPanel.GetComponent<Image>().color = new Color(panelColor.r, panelColor.g, panelColor.b, 255);
        GameObject titleObj = Instantiate(title, new Vector3(-15f, 18f, -5.6f), Quaternion.Euler(0f, 180f, 0f));
        // The title object slides in from x = -15 to 3.07 in a quarter of a second.
        titleObj.transform.DOMoveX(3.07f, 0.25f);

        yield return new WaitForSeconds(2f);
        // Alpha drops by 4 per second, so after the two-second hold the overlay fades out in about
        // 0.25 s, one step per frame.
        while(cg.alpha > 0)
        {
            cg.alpha -= Time.deltaTime * 4;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        uiManager.panel.SetActive(true);
        uiManager.overlayPanel.GetComponent<Image>().color = new Color(panelColor.r, panelColor.g, panelColor.b, 255);
        uiManager.overlayPanel.SetActive(false);
        cg.alpha = 1;
        uiManager.coinIcon.SetActive(true);
        onTitleScreen = false;
    }


	void Awake () {
        // cg is set here in Awake because Start passes it straight to showTitleScreen.
        cg = uiManager.overlayCanvas.GetComponent<CanvasGroup>();
        Application.targetFrameRate = 60;
        Screen.SetResolution(540, 960, false);
        isGameover = false;
        // Defaults when nothing is saved: sound on, no money, high score 0, ads shown.
        soundOn = PlayerPrefs.GetInt("Sound", 1);
        money = PlayerPrefs.GetInt("Money", 0);
        highscore = PlayerPrefs.GetInt("Highscore", 0);
        isNoAds = PlayerPrefs.GetInt("isNoAds", 0);
	}
    public Leaderboard myLeaderboard;

    int maxObs = 8;
    private int numObs;
    public CanvasGroup cg;

    Leaderboard CreateLeaderboardWithGlobalID(string _leaderboardGID)
	{
		Leaderboard _leaderboard		= NPBinding.GameServices.CreateLeaderboardWithGlobalID(_leaderboardGID);
		_leaderboard.MaxResults			= 10;
		
		return _leaderboard;
	}
    

    void Start () {

        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
        NPBinding.Billing.RestorePurchases();
        StartCoroutine(showTitleScreen(cg));
        // Three pieces 33.6 apart are placed at z offsets 0, 33.6 and 67.2, the spacing Road
        // relies on when it moves a piece back to the front.
        if (!GameObject.Find("road"))
        {
            
            for (int i = 0; i < 3; i++)
            {
                Instantiate(road, transform.position + new Vector3(0, 0, (i * 33.6f)), Quaternion.identity);
                
            }
        }
        StartCoroutine(PlayServices.PlayServicesLogin());
        CreateCars();
	}

    void CreateCars()
    {
        for (int i = 0; i < maxObs; i++)
        {
            // The integer bound cars.Length - 1 leaves the last prefab out: with 5 prefabs only
            // indices 0 to 3 are picked. With the default gap of 10 and 8 cars, they go at z
            // offsets 60, 70 and so on up to 130.
            int rand = Random.Range(0, cars.Length-1);
            if (cars != null)
            {
                Instantiate(cars[rand], transform.position + new Vector3(0, 0.3f, 60 + (i * distanceBetweenCars)), Quaternion.identity);
            }
            
        }
    }

    void Update () {
       
        // While the score sits on a nonzero multiple of ten, one coin is placed 50 units ahead;
        // the FindObjectOfType check stops a second one while the first still exists.
        if (score % 10 == 0)
        {
            if (score != 0)
            {
                if (!FindObjectOfType<Collectable>())
            {
                Instantiate(coin, transform.position + new Vector3(0, 0.3f, 50), Quaternion.identity);
            }
            }
        }
	}

    void LateUpdate()
    {
        // Cars are counted by the Obstacle tag, so only objects carrying it count toward maxObs.
        numObs = GameObject.FindGameObjectsWithTag("Obstacle").Length;
        if (numObs < maxObs)
        {
            int rand;
            // Below a score of 25 the last prefab is left out, the same as in CreateCars; from 25
            // on any prefab can appear.
            if (score < 25)
            {
                rand = Random.Range(0, cars.Length - 1);
            } else
            {
                rand = Random.Range(0, cars.Length);
            }
            
            if (cars != null)
            {
                spawnedCars = FindObjectsOfType<Car>();
                // The new car goes one distanceBetweenCars beyond the car farthest from the
                // controller, so the spacing shrinks as Car lowers the gap toward 7.
                var orderedCars = spawnedCars.OrderByDescending(car => Vector3.Distance(car.transform.position, transform.position));
                Instantiate(cars[rand], transform.position + new Vector3(0, 0.3f, orderedCars.First().transform.position.z + distanceBetweenCars), Quaternion.identity);
                
            }
        }
    }
}
