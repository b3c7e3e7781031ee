/*
 * Player ball: it spins while a run is live, keeps the swipe control object between x = -4 and 4,
 * and moves that object with the A and D keys. Touching any trigger other than the coin pickup
 * ends the run. That sets the game-over flags, plays the crash sound if sound is on, reports and
 * saves a new high score, flattens the ball with tweens and counts the play.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using VoxelBusters.Utility;

public class Player : MonoBehaviour {

    private bool isMoving;
    private float moveTime = 0.125f;
    private GameController gc;
    private Vector2 mStartPos;
    private float MinimumSwipeDist;
    public ShopController sc;
    private float playerX = 2.4f;
    private Vector3 ballRotation;
    private Vector3 rotateAxis ;
    private SoundManager soundManager;
    private AudioSource source;
    public GameObject swipeControl;

    void Start () {
        gc = FindObjectOfType<GameController>();
        MinimumSwipeDist = 10;
        sc = FindObjectOfType<ShopController>();
        ballRotation = new Vector3(0, 0, 0);
        rotateAxis = new Vector3(1, 0, 0);
        transform.eulerAngles = ballRotation;
        soundManager = FindObjectOfType<SoundManager>();
        source = GetComponent<AudioSource>();
        
	}

    void Update()
    {
        if (!GameController.isGameover && !GameController.inShop)
        {
            // 720 degrees per second about x is two full turns each second.
            transform.Rotate(rotateAxis, 720 * Time.deltaTime);
        }

        
        
            
        
        // The clamp runs before this frame's key move, so the control can pass 4 by one step (15
        // times deltaTime, 0.25 at 60 fps) until the next frame.
        if (swipeControl.transform.position.x <-4)
        {
            swipeControl.transform.position = new Vector3(-4, swipeControl.transform.position.y, swipeControl.transform.position.z);
        }
        else if (swipeControl.transform.position.x > 4)
        {
            swipeControl.transform.position = new Vector3(4, swipeControl.transform.position.y, swipeControl.transform.position.z);
        }

        if (Input.GetKey(KeyCode.A) && !GameController.isGameover)
        {
            swipeControl.transform.Translate(Vector3.left * Time.deltaTime * 15);
        }
        else if (Input.GetKey(KeyCode.D)  && !GameController.isGameover)
        {
            swipeControl.transform.Translate(Vector3.right * Time.deltaTime * 15);
        }
        
    }

    public void CheckIfDead()
    {
        if (GameController.isGameover)
        {
            // This only acts if the game-over flag is already set when it is called.
            swipeControl.GetComponent<QuickSwipe>().enabled = false;
        }
        
    }

    void OnTriggerEnter (Collider other)
    {
        // The coin pickup is matched by its clone name, so every other trigger, including cars,
        // ends the run.
        if (other.name != "coin_collectable(Clone)")
        {
            // The game-over flag makes only the first hit count, so the high score and numPlays
            // change once per run.
            if (!GameController.isGameover) {
            if (GameController.soundOn == 1)
            {
                source.Play();    
            }
            GameController.isGameover = true;
            GameController.onEndScreen = true;
            // Only a score above the stored high score is reported and saved. The leaderboard
            // result only goes to the log, and PlayerPrefs is saved without waiting for it.
            if (gc.score > gc.highscore)
            {
                gc.highscore = gc.score;
                NPBinding.GameServices.ReportScoreWithGlobalID("dodgyroad_leaderboard", gc.score, delegate (bool _success, string _error)
                {
                    if (_success)
                    {
                        Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", "_leaderboard"));
                        Debug.Log(string.Format("New score= {0}.", gc.score));
                    }
                    else
                    {
                        Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", "_leaderboard"));
                        Debug.Log(string.Format("Error= {0}.", _error.GetPrintableString()));
                    }
                });
                PlayerPrefs.SetInt("Highscore", gc.highscore);
                PlayerPrefs.Save();
            }
            // Rotation is cleared first so the squash happens along world axes: over two seconds
            // the ball flattens to 1.5 by 0.05 by 1.5 and drops to y = 0.3.
            transform.rotation = Quaternion.identity;
            transform.DOScaleX(1.5f, 2);
            transform.DOScaleZ(1.5f, 2);
            transform.DOScaleY(0.05f, 2);
            transform.DOMoveY(0.3f, 0.1f);
            GameController.numPlays++;
            
        }
        }
    }
}
