/*
 * Runs the game as a console program. Start registers SceneBuilder.Build as scene 0, loads it and
 * steps two frames. Main then reads one command a line, echoes it, hands it to Run and prints
 * Screen after each one. Run turns a command into frames: each frame feeds Input and then calls
 * EngineLoop.RunFrame, but click goes through Clicks first and runs a frame only when the click is
 * accepted. Screen reads UIManager, Player, Car and Collectable objects and the static
 * GameController flags, and empties AudioSource.played, so each printout lists only the sounds
 * played since the one before.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

/// <summary>
/// Does what the engine's player does: loads scene 0, runs the frames, passes typed commands on as
/// input, and shows the screen as text.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank line is skipped: no frame runs and the screen is not printed again.
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line);
            // A refused command still prints the screen, so the unchanged state appears next to
            // the reason.
            string refused = Run(line);
            if (refused != null) Console.WriteLine(refused);
            Console.WriteLine(Screen());
        }
    }

    public static void Start()
    {
        EngineLoop.RegisterScene(0, SceneBuilder.Build);
        SceneManager.LoadScene(0);
        // The scene loads at the end of the first frame; its Start runs in the second.
        Frames(2);
    }

    static void Frames(int count, KeyCode[] keys = null, Func<int, Touch> touch = null)
    {
        for (int i = 0; i < count; i++)
        {
            // Without keys or a touch, empty arrays are fed. touch(i) gets the frame's index
            // within this call, so a gesture can change from frame to frame.
            Input.Feed(keys ?? new KeyCode[0], touch == null ? new Touch[0] : new[] { touch(i) });
            EngineLoop.RunFrame();
        }
    }

    /// <summary>
    /// Converts seconds to a whole number of frames, rounded to the nearest. Parsing uses the
    /// invariant culture, so the decimal mark is a dot. A value under half a frame, or a negative
    /// one, runs no frames.
    /// </summary>
    static int Seconds(string s) => (int)Math.Round(float.Parse(s, CultureInfo.InvariantCulture) / EngineLoop.FrameTime);

    /// <summary>Carries out one command; returns why it was refused, or null.</summary>
    public static string Run(string line)
    {
        // Words are split on spaces, and runs of spaces count as one. An empty line leaves no
        // words, so w[0] throws and the catch reports the line as unreadable.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                case "click":
                    // A refused click returns before any frame runs. An accepted click has already
                    // run its handlers synchronously, and the frame after it lets the scene react
                    // and tweens advance.
                    string refused = Clicks.Click(w[1]);
                    if (refused != null) return refused;
                    Frames(1);
                    return null;
                case "press":
                    // Key names match ignoring case. An unknown name makes Enum.Parse throw
                    // ArgumentException, which the catch reports.
                    Frames(1, new[] { Enum.Parse<KeyCode>(w[1], true) });
                    return null;
                case "hold":
                    // The key stays down on every frame of the span, not just the first.
                    Frames(Seconds(w[2]), new[] { Enum.Parse<KeyCode>(w[1], true) });
                    return null;
                case "tap":
                    var at = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                    Frames(1, null, i => new Touch { position = at, phase = TouchPhase.Began });
                    return null;
                case "swipe":
                    // A drag from the lower middle of the screen over 10 frames, then the finger lifts.
                    float dx = float.Parse(w[1], CultureInfo.InvariantCulture) / 10;
                    // UnityEngine.Screen is spelled out because this class's Screen method hides
                    // it. On 540 x 960 the drag starts at (270, 240).
                    var from = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 4f);
                    Frames(1, null, i => new Touch { position = from, phase = TouchPhase.Began });
                    // Each Moved frame advances by dx. For swipe 100, dx is 10, the positions run
                    // from 280 to 370 and every frame reports deltaPosition.x 10.
                    Frames(10, null, i => new Touch { position = new Vector2(from.x + dx * (i + 1), from.y), deltaPosition = new Vector2(dx, 0), phase = TouchPhase.Moved });
                    Frames(1, null, i => new Touch { position = new Vector2(from.x + dx * 10, from.y), phase = TouchPhase.Ended });
                    return null;
                case "wait":
                    Frames(Seconds(w[1]));
                    return null;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Only parse errors and a missing word are reported this way; any other exception from
            // a command propagates to the caller.
            return "can't read: " + line;
        }
        // Reached only when the first word matches no case, since every case returns.
        return "unknown command: " + line + " (click NAME, press KEY, hold KEY SECONDS, tap X Y, swipe DX, wait SECONDS)";
    }

    /// <summary>What a player would see and hear: texts, buttons, banner, ball and cars, flags, sounds.</summary>
    public static string Screen()
    {
        UIManager ui = Object.FindObjectOfType<UIManager>();
        var lines = new List<string>();
        var texts = new[] { ("score", ui.mScore), ("best", ui.mHighscore), ("money", ui.mMoney), ("prize", ui.prizeText), ("ball", ui.ballSelectText) };
        // A text is listed only while its object is active in the hierarchy, so texts under an
        // inactive container are left out.
        lines.Add("texts: " + string.Join(" | ", texts.Where(t => t.Item2.gameObject.activeInHierarchy).Select(t => t.Item1 + " " + t.Item2.text)));
        // Lists the Clicks names whose button passes CanClick now, the same test Click applies
        // before accepting a click.
        lines.Add("buttons: " + string.Join(" ", Clicks.Table.Where(b => Clicks.CanClick(b.Value.button(ui))).Select(b => b.Key)));
        // The banner shows as hidden both when none has been made and when one exists but is not
        // showing.
        lines.Add("banner: " + (ui.adManager.bannerView != null && ui.adManager.bannerView.showing ? "shown" : "hidden"));
        Transform ball = Object.FindObjectOfType<Player>().transform;
        // Only cars whose z is beyond the ball's count as ahead, nearest first. A car level with
        // the ball or behind it is left out.
        Car[] cars = Object.FindObjectsOfType<Car>().Where(c => c.transform.position.z > ball.position.z).OrderBy(c => c.transform.position.z).ToArray();
        // The volume is that of the nearest car ahead, cars[0], and is omitted when no car is
        // ahead.
        lines.Add($"ball x {ball.position.x:0.00} | cars ahead (x@z): " + string.Join(" ", cars.Select(c => $"{c.transform.position.x:0.0}@{c.transform.position.z:0}"))
            + (cars.Length > 0 ? $" | engine volume {cars[0].GetComponent<AudioSource>().volume:0.00}" : "")
            + string.Concat(Object.FindObjectsOfType<Collectable>().Select(c => $" | road coin {c.transform.position.x:0.0}@{c.transform.position.z:0}")));
        // Each flag is printed by name only while it is true.
        var flags = new (string, bool)[]
        {
            ("title", GameController.onTitleScreen), ("started", GameController.isStarted), ("gameover", GameController.isGameover),
            ("endscreen", GameController.onEndScreen), ("shop", GameController.inShop), ("prizescreen", GameController.onPrizeScreen),
            ("unlockprizescreen", GameController.onUnlockPrizeScreen), ("prizeopened", GameController.hasOpenedPrize),
            ("settings", GameController.onSettingsScreen), ("overlay", ui.overlayPanel.activeInHierarchy), ("paused", Time.timeScale == 0),
            ("soundoff", GameController.soundOn == 0), ("noads", GameController.isNoAds == 1),
        };
        lines.Add("flags: " + string.Join(" ", flags.Where(f => f.Item2).Select(f => f.Item1)));
        lines.Add("sounds: " + string.Join(" ", AudioSource.played));
        // Clearing here makes the next Screen list only the sounds played after this call.
        AudioSource.played.Clear();
        return string.Join(Environment.NewLine, lines);
    }
}
