using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh through the example's host: static fields as initialised,
/// PlayerPrefs empty, a fixed random seed, what the stand-ins print captured.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter printed = new StringWriter();

    // Every static field of the game, the stand-ins and the host, as initialised before the first test
    // ran. An empty collection is made anew; other values are immutable or replaced, never changed in place.
    static List<(FieldInfo field, object value)> initial;

    protected GameTest()
    {
        initial ??= new[] { typeof(GameController).Assembly, typeof(EngineLoop).Assembly, typeof(Host).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();
        Launch(fresh: true);
    }

    /// <summary>Starts the program again, as a new process would: PlayerPrefs stay unless fresh.</summary>
    protected void Launch(bool fresh = false)
    {
        foreach ((FieldInfo field, object value) in initial)
            field.SetValue(null, value is ICollection && !(value is Array) ? Activator.CreateInstance(value.GetType()) : value);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
        if (fresh) PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Console.SetOut(printed);
        Console.SetError(TextWriter.Null);
        Host.Start();
    }

    /// <summary>Runs the host's commands; each must be taken.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.Null(Host.Run(c));
    }

    protected static UIManager UI => Object.FindObjectOfType<UIManager>();
    protected static GameController GC => Object.FindObjectOfType<GameController>();

    /// <summary>The seconds from the start until the menu is up.</summary>
    protected static void Menu() => Do("wait 2.5");

    /// <summary>Runs frames until the condition holds, at most the seconds given.</summary>
    protected static void Until(Func<bool> condition, float seconds = 30)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Do("wait 0.0167");
        Assert.True(condition());
    }

    /// <summary>From the menu: play until a car has passed, steer into the lane at x 1.2 and wait for a car there, then for the end screen's buttons.</summary>
    protected static void Crash()
    {
        Do("click play");
        Until(() => GC.score > 0);
        Do("hold D 0.08");
        Until(() => GameController.isGameover);
        Do("wait 1");
    }

    protected static void SavePrefs(params (string key, int value)[] prefs)
    {
        foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
