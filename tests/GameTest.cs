using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh through the example's host: static fields as initialised,
/// PlayerPrefs empty, a fixed random seed, what the stand-ins print captured.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter printed = new StringWriter();

    // Every static field of the game, the stand-ins and the host, as initialised before the first test ran.
    static List<(FieldInfo field, object value)> initial;

    protected GameTest()
    {
        initial ??= new[] { typeof(GameController).Assembly, typeof(EngineLoop).Assembly, typeof(Host).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();
        // An empty collection is made anew; other values are immutable or replaced, never changed in place.
        foreach ((FieldInfo field, object value) in initial)
            field.SetValue(null, value is ICollection && !(value is Array) ? Activator.CreateInstance(value.GetType()) : value);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Console.SetOut(printed);
        Console.SetError(TextWriter.Null);
        Host.Start();
    }

    /// <summary>Runs the host's commands; each must be taken.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.Null(Host.Run(c));
    }
}
