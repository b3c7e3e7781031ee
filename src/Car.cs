/*
 * Obstacle vehicle that picks a lane when it spawns, drives toward the player along z at the speed
 * shared through GameController, and destroys itself once it passes z = -15. Each frame it sets
 * its engine volume from the static game flags, may honk when close to the player, and the first
 * time it passes the player's z during a live run it adds one to the score. Every tenth point also
 * tightens the spawn gap that GameController keeps between cars, down to a floor. When two
 * obstacles overlap, the car further up the road is pushed forward so they separate.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Car : MonoBehaviour {
    public GameController gc;

    private int startPos;
    public float moveSpeed;
    private bool hasScored;
    private Player player;
    private AudioSource source;
    private SoundManager soundManager;
    private AudioClip engineSound;

    void Awake () {
        // The school bus clone is lowered to a fixed height before its lane is chosen; only its y
        // changes here.
        if (this.gameObject.name == "school_bus(Clone)")
        {
            transform.position = new Vector3(transform.position.x, -1.27f, transform.position.z);
        }

        // Turning 180 degrees about y flips local forward, so the positive z Translate in Update
        // moves the car toward negative world z, toward the player.
        transform.Rotate(0, 180, 0);
        if (this.gameObject.name != "monster_truck(Clone)")
        {
            // Integer Random.Range excludes its upper bound, so startPos is 0 to 3, one of four
            // lanes 2.4 apart at x = -3.6, -1.2, 1.2 and 3.6.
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
        }else
        {
            // The monster truck uses only two positions, x = -2.4 or 2.4, each halfway between two
            // of the ordinary lanes.
            startPos = Random.Range(0, 2);
            switch(startPos)
            {
                case 0:
                    transform.position = new Vector3(-2.4f, transform.position.y, transform.position.z);
                    break;
                case 1:
                    transform.position = new Vector3(2.4f, transform.position.y, transform.position.z);
                    break;
                default:
                    break;
            }
        }
    }

    void Start ()
    {
        player= FindObjectOfType<Player>();
        gc = FindObjectOfType<GameController>();
        source = GetComponent<AudioSource>();
        soundManager = FindObjectOfType<SoundManager>();
        engineSound = GetComponent<AudioSource>().clip;

    }

	// Update is called once per frame
	void Update () {
        // Net effect of this block and the check below: sound off gives volume 0 in every state;
        // with sound on it is 1 during a run and 0.05 before the start or after game over.
        if (GameController.isGameover || !GameController.isStarted)
        {
            if ((GameController.soundOn == 1))
            {
                GetComponent<AudioSource>().volume = 0.05f;
            }else
            {
                GetComponent<AudioSource>().volume = 1;
            }
        }else
        {
            GetComponent<AudioSource>().volume = 1;
        }

        if (GameController.soundOn == 0)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        // Within 2.5 units of the player a Honk coroutine is started every frame, but each call
        // plays only if Random.Range(1, 50) returns 1, a 1 in 49 chance.
        if (Vector3.Distance(player.transform.position, transform.position) < 2.5f)
        {
            StartCoroutine(Honk());
        }else
        {
            source.clip = engineSound;
        }
        if (GameController.isStarted)
        {
            transform.Translate(new Vector3(0, 0, gc.carSpeed * Time.deltaTime));
        }
		if (transform.position.z < -15)
        {
            Destroy(gameObject);
        }

        // hasScored lets each car score once. Example: with a gap of 10, the score going from 9 to
        // 10 drops the gap to 9.5; the steps continue every ten points until the gap reaches 7.0,
        // where the > 7 test stops them.
        if (transform.position.z < player.transform.position.z)
        {
            if (!hasScored)
            {
                if (!GameController.isGameover)
                {
                    hasScored = true;
                    gc.score++;
                    if (GameController.isStarted)
                    {
                        if (gc.distanceBetweenCars > 7)
                        {
                        if (gc.score % 10 == 0)
                        {
                            gc.distanceBetweenCars -= 0.5f;
                        }
                    
                    }
                    
                    }

                }
                
            }
            
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Obstacle")
        {
            // Both cars get this trigger, but only the one further from the player passes this
            // test: it is moved 1.5 units up the road in 0.1 s and takes the other car's
            // moveSpeed.
            if (other.transform.position.z < transform.position.z)
            {
                transform.DOMoveZ(transform.position.z + 1.5f, 0.1f);
                moveSpeed = other.GetComponent<Car>().moveSpeed;
            }
        }

    }

    IEnumerator Honk()
    {
        if ((GameController.isGameover == false) && (Random.Range(1, 50) == 1))
        {
            
            // The honk pitch varies randomly by up to 5% either way so repeated honks sound
            // different.
            source.pitch = Random.Range(0.95f,1.05f);
            source.PlayOneShot(soundManager.clips[1], 1);
        }
        yield return new WaitForSeconds(5);
    }
}
