/*
 * Pickup coin placed in one of four lanes, scrolled toward the player while a run is on, spun
 * every frame and removed past z = -15. Touching the player during a run adds one to the money
 * total and saves it.
 */
using UnityEngine;

public class Collectable : MonoBehaviour {

    private int startPos;
    private SoundManager sManager;

    void Awake () {
        // Same four lanes as the cars: x = -3.6, -1.2, 1.2 or 3.6.
        startPos = Random.Range(0, 4);

        switch(startPos)
        {
            case 0:
                transform.position = new Vector3(-3.6f, transform.position.y, transform.position.z);
                break;
                case 1:
                transform.position = new Vector3(-1.2f, transform.position.y, transform.position.z);
                break;
                case 2:
                transform.position = new Vector3(1.2f, transform.position.y, transform.position.z);
                break;
                case 3:
                transform.position = new Vector3(3.6f, transform.position.y, transform.position.z);
                break;
                default:
                break;
        }
    }

    void Start () {
        sManager = FindObjectOfType<SoundManager>();
    }

    void Update () {
        if (GameController.isStarted)
        {
            // Moving in world space keeps the spin from Rotate out of its path; 18 units per
            // second is the same speed the Road pieces scroll at.
            transform.Translate(0, 0, -18 * Time.deltaTime, Space.World);
        }

        transform.Rotate(Vector3.up);
        if (transform.position.z < -15)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Money is written to PlayerPrefs on each pickup, so it is kept even if the run ends
        // before anything else saves it.
        if (!GameController.isGameover)
        {
            if (collider.name  == "Player")
        {
            GameController.money++;
            sManager.GetComponent<AudioSource>().PlayOneShot(sManager.clips[4], 10);
            PlayerPrefs.SetInt("Money", GameController.money);
            PlayerPrefs.Save();
            Destroy(gameObject);
        }
        }
    }
}
