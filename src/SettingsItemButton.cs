using UnityEngine;

/// <summary>
/// An item of the settings screen that UIManager.OpenSettings pops in.
/// </summary>
public class SettingsItemButton : MonoBehaviour
{
    /// <summary>The sound button's handler: flips sound on or off and saves it.</summary>
    public void ToggleSound()
    {
        GameController.soundOn = GameController.soundOn == 1 ? 0 : 1;
        PlayerPrefs.SetInt("Sound", GameController.soundOn);
        PlayerPrefs.Save();
    }
}
