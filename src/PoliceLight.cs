using UnityEngine;

public class PoliceLight : MonoBehaviour {

    public Light mLight;
    public float intensity;
    public int startFade;
    

	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
        // Light pulses with a period of 2π/10 ≈ 0.63 s, scaled by startFade.
        mLight.intensity = Mathf.Sin(Time.timeSinceLevelLoad * 10) * startFade;
        
	}
}
