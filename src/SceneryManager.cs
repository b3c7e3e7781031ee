/*
 * Only holds a public list of GameObjects; it has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneryManager : MonoBehaviour
{
    public List<GameObject> objs;
    
}
