using UnityEngine;

/// <summary>
/// A ball shown in the shop or as a won prize, with the skin it shows.
/// </summary>
public class ShopItemPrefab : MonoBehaviour
{
    public ShopItem item;
}
