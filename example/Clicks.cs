using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

/// <summary>
/// The scene's OnClick wiring: each button by name, its object (a UIManager field) and the calls of
/// its OnClick list, in order.
/// </summary>
public static class Clicks
{
    public static readonly Dictionary<string, (Func<UIManager, GameObject> button, Action<UIManager> calls)> Table = new()
    {
        ["play"] = (u => u.playButton, u => { u.StartGame(); u.shopController.ChooseSkin(); }),
        ["skins"] = (u => u.pickSkinButton, u => { u.shopController.MakeShop(); u.EnableBackButton(); u.RestoreButton(u.playButton); }),
        ["back"] = (u => u.backButton, u => { u.DisableOverlay(); u.DisableBackButton(); u.shopController.BackFromShop(); }),
        ["settings"] = (u => u.settingsButton, u => u.OpenSettings()),
        ["leaderboard"] = (u => u.leaderboardButton, u => u.ShowLeaderBoard()),
        ["freeprize"] = (u => u.freePrizeButton, u => u.FreePrizeScreen()),
        ["winprize"] = (u => u.winPrizeButton, u => { u.UnlockPrizeScreen(); u.EnableBackButton(); }),
        ["double"] = (u => u.watchAdButton, u => u.PlayDoubleAd()),
        ["freecoins"] = (u => u.freeCoinsBar, u => u.PlayRewardAd()),
        ["sound"] = (u => u.soundButton, u => u.soundButton.GetComponent<SettingsItemButton>().ToggleSound()),
        ["facebook"] = (u => u.facebookButton.gameObject, u => u.facebookButton.OpenFacebookPage()),
        ["removeads"] = (u => u.removeAdsButton, u => u.PurchaseRemoveAds()),
        ["unlockall"] = (u => u.unlockAllSkinsButton, u => u.PurchaseUnlockAllSkins()),
        ["pause"] = (u => u.pauseButton, u => u.PauseGame()),
    };

    /// <summary>Active, interactable, on the screen and not scaled to zero.</summary>
    public static bool CanClick(GameObject button)
    {
        Vector3 p = button.transform.position;
        Button b = button.GetComponent<Button>();
        return button.activeInHierarchy && (b == null || b.interactable) && button.transform.localScale != Vector3.zero
            && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }

    /// <summary>Clicks the button: the click sound, then its calls. Returns why it was refused, or null.</summary>
    public static string Click(string name)
    {
        if (!Table.TryGetValue(name, out var entry)) return "no button " + name;
        UIManager ui = Object.FindObjectOfType<UIManager>();
        if (!CanClick(entry.button(ui))) return "refused: " + name + " can't be clicked now";
        try
        {
            Object.FindObjectOfType<SoundManager>().ButtonClick();
            entry.calls(ui);
        }
        catch (Exception e)
        {
            // As in the engine, an exception in a click handler is logged and the frame goes on.
            Debug.Log(e);
        }
        return null;
    }
}
