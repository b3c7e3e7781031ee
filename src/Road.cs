/*
 * One road piece that scrolls toward negative z at 18 units per second until game over and jumps
 * ahead once it passes -33.6, so three such pieces make an endless road.
 */
using UnityEngine;

public class Road : MonoBehaviour {

    private GameController gc;
    private float moveSpeed = 18;
    private float zPos = 67.2f;

    void Start()
    {
        gc = FindObjectOfType<GameController>();
    }

    void Update () {
        
		if (!GameController.isGameover)
        {
            if (transform.position.z <= -33.6f)
            {
                float tz = transform.position.z;
                // The overshoot is kept so the pieces stay end to end: tz = -34 gives 67.2 - 0.4 =
                // 66.8.
                transform.position = new Vector3(0, 0, zPos - (-33.6f - tz));
            }

            transform.Translate(new Vector3(0, 0, -moveSpeed * Time.deltaTime));
        }
	}
}
