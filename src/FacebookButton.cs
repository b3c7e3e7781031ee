using UnityEngine;

public class FacebookButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Starts hidden at zero scale. OpenSettings tweens it up to full size.
        transform.localScale = Vector3.zero;
    }

    public void OpenFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
    }
}
