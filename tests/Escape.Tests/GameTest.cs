using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the engine stand-in's clean slate, with a fresh persistentDataPath, and
/// boots the game the way the host does.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "escape-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Engine.Reset();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    /// <summary>Starts the game as the host does and runs frames until it leaves the loading scene.</summary>
    protected static void Boot()
    {
        Engine.Reset();
        Program.BuildLoadingScene();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name != "LoadingScene", 30), "the game did not leave LoadingScene");
    }

    /// <summary>Runs frames of a 45th of a second until the condition holds; false on timeout (real seconds).</summary>
    protected static bool RunUntil(Func<bool> condition, float seconds = 10)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.UtcNow > end) return false;
            Engine.Frame(1f / 45);
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>Runs the given number of frames of a 45th of a second.</summary>
    protected static void Frames(int count, float deltaTime = 1f / 45)
    {
        for (int i = 0; i < count; i++) Engine.Frame(deltaTime);
    }
}
