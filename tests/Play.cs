using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a new run of the program, through the scenes that the start sets out.</summary>
public abstract class Play
{
    static Play() => Program.Register();

    protected Play()
    {
        Engine.Restart();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        CoinKeeper.CoinRemaining = 0;
    }

    /// <summary>Loads the scene and runs its first frame; beforeStart sets it up as the editor would.</summary>
    protected static void Load(int index, Action beforeStart = null)
    {
        Engine.Load(index);
        beforeStart?.Invoke();
        Program.Frame();
    }

    /// <summary>The level with a boss that spawns nothing, so each test places its own enemies.</summary>
    protected static void QuietLevel() => Load(1, () => Find<Boss>().maxEnemies = 0);

    protected static T Spawn<T>(GameObject prefab, float x, float y) =>
        Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity).GetComponent<T>();

    protected static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().Single();

    protected static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);

    protected static void Press(string button)
    {
        Assert.True(Program.Press(button));
        Program.Frame();
    }
}
