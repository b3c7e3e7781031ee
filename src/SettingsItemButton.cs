using UnityEngine;

/// <summary>
/// An item of the settings screen that UIManager.OpenSettings pops in.
/// </summary>
public class SettingsItemButton : MonoBehaviour
{
}
