using UnityEngine;

public class FreePrize : MonoBehaviour
{
    TweenManager tweenManager;
    public Camera cam;
    void Start()
    {
        //fills in variables
        tweenManager = FindObjectOfType<TweenManager>();
        cam = FindObjectOfType<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        //touch inputs
        if (Input.touchCount > 0)
        {
            // Only the first touch is checked, and it is checked on every frame the finger stays
            // down, restarting PrizeOpen each time the prize is hit.
            Ray ray = cam.ScreenPointToRay(Input.GetTouch(0).position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Debug.Log("Something Hit");
                // Only a collider tagged "Prize" opens the prize.
                if (hit.collider.tag == "Prize")
                {
                    StopAllCoroutines();
                   StartCoroutine(tweenManager.PrizeOpen());
                }

            }
        }

        // test inputs
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            StopAllCoroutines();
            StartCoroutine(tweenManager.PrizeOpen());
        }

        //if you're not in the shop
        // or the only valid screens change this for more
        //destroy the object
        if (!GameController.inShop && !GameController.onUnlockPrizeScreen && !GameController.onPrizeScreen)
        {
            Destroy(gameObject);
        }
    }
}
