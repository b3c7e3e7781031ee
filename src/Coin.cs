/*
 * Coin sprite that flies off at a random angle after it spawns, grows, plays a sound and destroys
 * itself once it has travelled far enough for the screen's width.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Coin : MonoBehaviour {

    private float direction;
    private float speed;
    private Vector3 yPos;
    private Vector3 startPos;
    private UIManager uiManager;
    private AudioSource source;
    private SoundManager sManager;
    
    

    void Awake () {
        uiManager = FindObjectOfType<UIManager>();
        speed = Random.Range(0.05f, 0.15f);
        direction = Random.Range(0f, 360f);

        transform.Rotate(Vector3.forward, direction);
        // The spawn position with 1000 added to y serves as a velocity in local space; after the
        // random roll about z, its large y term sends the coin off in that random direction.
        yPos = new Vector3(transform.position.x, transform.position.y + 1000, transform.position.z);
        startPos = transform.position;
        sManager = FindObjectOfType<SoundManager>();
    }

    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    void Update () {
        
            transform.Translate(yPos * Time.deltaTime * speed, Space.Self);
            // Dividing by the camera's pixel width scales the threshold with the screen: on a 540
            // pixel wide camera the coin grows after 162 units of travel.
            if (Vector3.Distance(transform.position, startPos) / UIManager.cam.pixelWidth > 0.3f)
            {
                transform.DOScale(new Vector3(2, 2, 2), 0.2f);
                // The 0.2 s scale tween heads for 2, and the coin is removed once its scale passes
                // 1.8, so it grows briefly before it vanishes.
                if (transform.localScale.x > 1.8f) {
                    if (GameController.soundOn == 1)
                    {
                    StartCoroutine(CoinSound());
                    }
                    Destroy(gameObject);
                }
            }
        
        

	}

    IEnumerator CoinSound()
    {
        sManager.GetComponent<AudioSource>().PlayOneShot(sManager.clips[5], 3);
        yield return new WaitForSeconds(2);
    }
}
