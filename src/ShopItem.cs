using UnityEngine;

/// <summary>
/// A ball skin. ID is its index in ShopController.items; the skins are assets, so they outlive a
/// scene load.
/// </summary>
public class ShopItem : ScriptableObject
{
    public int ID;
    public Material material;
    public Material lockedMat;
    public bool IsLocked;
    public bool IsFocused;
}
