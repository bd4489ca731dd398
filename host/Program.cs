// The start: plays the engine's part for the game's first scene, LoadingScene, then runs frames.
using System;
using System.Globalization;
using System.Threading;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Builds what the LoadingScene scene holds: the persistent Game object with every manager that
    /// the code fetches from it, a Canvas, and the loading screen. Components are added while the
    /// objects are inactive, so that every Awake finds its siblings, as in a loaded scene.
    /// </summary>
    public static LoadingScene BuildLoadingScene()
    {
        SceneManager.LoadScene("LoadingScene");
        Engine.Frame(0);

        new GameObject("Canvas", typeof(Canvas));

        var game = new GameObject("Game");
        game.SetActive(false);
        foreach (var type in new[] {
            typeof(Escape.Game), typeof(PromoteManager), typeof(RateManager), typeof(FeedbackManager),
            typeof(BrideRia.UI), typeof(GCManager), typeof(ShareManager), typeof(AudioManager),
            typeof(ADManager), typeof(Usage), typeof(UIPromptManager), typeof(UINotificationCenter),
            typeof(TutorialCreater), typeof(ShopSystem) })
            game.AddComponent(type);
        var audio = game.GetComponent<AudioManager>();
        audio.musicSource = new GameObject("Music").AddComponent<AudioSource>();
        audio.efxSource = new GameObject("Efx").AddComponent<AudioSource>();
        audio.musicSource.transform.SetParent(game.transform);
        audio.efxSource.transform.SetParent(game.transform);
        game.SetActive(true);

        var screen = new GameObject("LoadingScene");
        screen.SetActive(false);
        var loading = screen.AddComponent<LoadingScene>();
        loading.text = new GameObject("Text").AddComponent<Text>();
        loading.imgProgress = new GameObject("Progress").AddComponent<Image>();
        screen.SetActive(true);
        return loading;
    }

    /// <summary>
    /// Runs frames at the game's frame rate, in real time, for the given seconds or until the
    /// game quits.
    /// </summary>
    public static void Run(float seconds)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end && !Engine.QuitRequested)
        {
            float deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Engine.Frame(deltaTime);
            Thread.Sleep(TimeSpan.FromSeconds(deltaTime));
        }
    }

    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
        BuildLoadingScene();
        Run(seconds);
        Engine.Pause(true);
        Application.Quit();
    }
}
