using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

    /// <summary>The exceptions and errors that the game logged since the first Boot.</summary>
    protected readonly List<string> errors = new List<string>();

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

    /// <summary>Starts the game as a new process of the host does and runs frames until it leaves the loading scene.</summary>
    protected void Boot()
    {
        Engine.Reset();
        // The game keeps its state in statics, which a new process would start afresh.
        foreach (var f in typeof(Escape.Game).GetFields(BindingFlags.Public | BindingFlags.Static))
            if (!f.IsInitOnly && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                f.SetValue(null, Activator.CreateInstance(f.FieldType));
        NotificationCenter.Notifications.Clear();
        typeof(OperateLogManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GOSpaceObjectFlyNumber.ModifyResearch.ClearModifiers();
        SpaceObjectManager.ModifySpeed.ClearModifiers();
        PlayScene.IsReturnEarth = false;
        DlgTutorial.Step = TutStep.TUT_FINISH;
        GameSparks.Core.GS.Reset();
        Program.BuildLoadingScene();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name != "LoadingScene", 60), "the game did not leave LoadingScene");
        // Engine.Reset drops the listeners; a callback may log from another thread.
        Application.logMessageReceived += (message, stackTrace, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) lock (errors) errors.Add(message + "\n" + stackTrace);
        };
    }

    protected void NoErrors() { lock (errors) Assert.True(errors.Count == 0, string.Join("\n", errors)); }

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

    /// <summary>
    /// Builds a component as a scene would hold it: on a new object (under the parent, if any),
    /// with each serialized component or GameObject field that is still null set to a blank child
    /// object holding that type, filled the same way down to the given depth. Awake runs once all
    /// is in place. Each object made here also holds an Animator, as the scene's animated objects do.
    /// </summary>
    protected static T Build<T>(GameObject parent = null, int depth = 2) where T : Component
    {
        return (T)Build(typeof(T), parent, depth);
    }

    /// <summary>
    /// A prefab as the editor holds it: T built as by Build under an asset (kept over scene loads,
    /// woken only in its instances); a dialog also gets the Content (with TextTitle and
    /// TextContent) and Mask children that Dialog reads.
    /// </summary>
    protected static T Prefab<T>() where T : Component
    {
        var c = Build<T>(Engine.MakeAsset(new GameObject("prefab")));
        if (c is BrideRia.Dialog)
        {
            var content = new GameObject("Content");
            content.transform.SetParent(c.transform);
            new GameObject("TextTitle", typeof(UnityEngine.UI.Text)).transform.SetParent(content.transform);
            new GameObject("TextContent", typeof(UnityEngine.UI.Text)).transform.SetParent(content.transform);
            new GameObject("Mask").transform.SetParent(c.transform);
        }
        return c;
    }

    static Component Build(Type type, GameObject parent, int depth)
    {
        var go = new GameObject(type.Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform);
        var component = go.AddComponent(type);
        if (go.GetComponent<Animator>() == null) go.AddComponent<Animator>();
        for (var t = type; t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(component) != null) continue;
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(component, Child(go, f.Name));
                else if (typeof(Transform).IsAssignableFrom(f.FieldType))
                    f.SetValue(component, Child(go, f.Name).transform);
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                    f.SetValue(component, depth > 0 ? Build(f.FieldType, go, depth - 1) : Child(go, f.Name).AddComponent(f.FieldType));
            }
        go.SetActive(true);
        return component;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name, typeof(Animator));
        child.transform.SetParent(parent.transform);
        return child;
    }
}
