using UnityEngine;

/// <summary>
/// A button of the shop screen that UIManager.ShowShopButton pops in.
/// </summary>
public class ShopItemButton : MonoBehaviour
{
}
