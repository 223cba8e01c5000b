using System;
using System.IO;
using System.Threading;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene afresh for each test; no backend answers unless a test starts one.
/// </summary>
public abstract class SceneTest
{
    protected readonly GameManager gameManager;

    static SceneTest()
    {
        // The test's thread plays Unity's main thread and holds a pool thread while frames run, so
        // timers and sockets get threads of their own at once.
        ThreadPool.SetMinThreads(8, 8);
    }

    protected SceneTest(string backendAddress = "http://localhost:1")
    {
        Scene.Build(backendAddress);
        gameManager = Scene.Find("GameManager").GetComponent<GameManager>();
    }

    protected static T Get<T>(string path)
    {
        return Scene.Find(path).GetComponent<T>();
    }

    protected static bool Active(string path)
    {
        return Scene.Find(path).activeSelf;
    }

    protected static string Sprite(string path)
    {
        return Get<Image>(path).sprite.name;
    }

    /// <summary>What the action prints.</summary>
    protected static string Output(Action action)
    {
        var original = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(original);
        return output.ToString();
    }
}
