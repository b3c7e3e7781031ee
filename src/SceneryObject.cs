using UnityEngine;

/// <summary>
/// This component has no behaviour, but Unity still calls its empty Update every frame.
/// </summary>
public class SceneryObject : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
    }
}
