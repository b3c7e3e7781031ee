using UnityEngine;
using DG.Tweening;
/// <summary>
/// No behaviour of its own. UIManager.MoveBars finds and positions bars by this component type.
/// </summary>
public class Bar : MonoBehaviour
{

    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
