/*
 * Tests the settings dialog, language choice, rate prompts, feedback, app promotion and screenshot
 * sharing, built on the GameTest harness. Start boots into the play scene and adds each Unity log
 * message to the log list. Opened then checks it for "OpenURL: " lines, and other tests look in it
 * for share and request lines. Calling Start again in a test acts as a restart; settings, rate
 * state and the downloaded config must survive it through ObscuredPrefs and files. Each test ends
 * with NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Game = Escape.Game;
using Object = UnityEngine.Object;

public class SettingsTests : GameTest
{
    /// <summary>
    /// The rate link the tests expect. The game's own config must supply it too, since some tests
    /// check it without loading a rate config.
    /// </summary>
    const string RateLink = "https://apps.example/escape-ios";
    readonly List<string> log = new List<string>();

    /// <summary>A booted game in the play scene, its canvas, the indicator and tips dialogs, and the log (OpenURL, share, requests) kept.</summary>
    void Start()
    {
        Boot();
        SceneManager.LoadScene("PlayScene");
        Frames(1);
        // Every log message is kept. OpenURL calls, share intents and web requests show up here as
        // lines the tests match against.
        Application.logMessageReceived += (message, stack, type) => log.Add(message);
        new GameObject("Canvas", typeof(Canvas));
        // The indicator uses the plain Dialog prefab and is renamed "Indicator", so tests can tell
        // the busy indicator from alerts by its name.
        BrideRia.Game.UI.prefabIndicator = Prefab<Dialog>().gameObject;
        BrideRia.Game.UI.prefabIndicator.name = "Indicator";
        BrideRia.Game.UI.prefabTips = Prefab<Dialog>().gameObject;
    }

    /// <summary>A prefab, as GameTest.Prefab builds it, with its fields then set.</summary>
    static T Prefab<T>(Action<T> set) where T : Component
    {
        // The harness builds the prefab, then the callback wires fields the test needs before
        // anything is shown from it.
        var c = Prefab<T>();
        set(c);
        return c;
    }

    static T Show<T>(T prefab) where T : Dialog
    {
        // Shows the dialog through the game's UI and waits one frame so its setup runs before the
        // test reads it.
        var dlg = (T)BrideRia.UI.ShowDialog(prefab.gameObject);
        Frames(1);
        return dlg;
    }

    static T[] Open<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    static bool Shown(string text) { return Open<Dialog>().Any(d => d.textContent != null && d.textContent.text == text); }

    bool Opened(string url) { return log.Contains("OpenURL: " + url); }

    /// <summary>
    /// The app version marked as rated, or "" when none has been.
    /// </summary>
    static string RatedVersion { get { return ObscuredPrefs.GetString(RateManager.KeyRatedVersion); } }

    static Text Label(string key)
    {
        // The L10NText is added while the holder is inactive, so its key is set before the
        // component first runs on activation and the text is localized from that key.
        var holder = new GameObject("holder");
        holder.SetActive(false);
        var label = Build<L10NText>(holder);
        label.key = key;
        holder.SetActive(true);
        return label.GetComponent<Text>();
    }

    static string App(string name)
    {
        return "{\"id\":\"" + name + "\",\"bundleID\":\"com.example." + name + "\",\"lan\":\"en\",\"name\":\"" + name + "\",\"desc\":\"" + name
            + " desc\",\"icon_url\":\"https://apps.example/" + name + ".png\",\"store_url\":\"https://store.example/" + name + "\"}";
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundKeptOverARestartAndShowVersionsIdAndTheTesterDebugEntry()
    {
        // Gives the audio manager a music source with a clip and an effects source, so music can
        // play, and gives the dialog distinct on/off sprites. The debug panel starts inactive, so
        // its being active shows the tester check ran.
        Func<DlgSetting> open = () =>
        {
            var audio = BrideRia.Game.audioManager;
            audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
            audio.musicSource.clip = new AudioClip();
            audio.efxSource = audio.gameObject.AddComponent<AudioSource>();
            var on = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            var off = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            return Show(Prefab<DlgSetting>(d =>
            {
                d.sprMusicOn = d.sprSoundOn = on;
                d.sprMusicOff = d.sprSoundOff = off;
                d.goDebugPanel.SetActive(false);
            }));
        };
        Start();
        Game.player.isTester = true;
        var dlg = open();
        // The info line shows the app version, the data version and the last six characters of the
        // user id.
        Assert.Equal("App v" + Application.version + "  Data v80701  ID " + API.UserId.Substring(API.UserId.Length - 6), dlg.textAppInfo.text);
        Assert.True(dlg.goDebugPanel.activeSelf);
        Assert.Same(dlg.sprMusicOn, dlg.imgBtnMusic.sprite);
        Assert.Same(dlg.sprSoundOn, dlg.imgBtnSound.sprite);

        // Turning both off swaps both sprites and disables music.
        dlg.OnBtnMusic();
        dlg.OnBtnSound();
        Assert.Same(dlg.sprMusicOff, dlg.imgBtnMusic.sprite);
        Assert.Same(dlg.sprSoundOff, dlg.imgBtnSound.sprite);
        Assert.False(BrideRia.Game.audioManager.musicEnabled);

        // After the restart both switches stay off and the debug panel stays hidden. Turning music
        // on again plays the clip.
        Start();
        dlg = open();
        Assert.False(BrideRia.Game.audioManager.musicEnabled);
        Assert.False(BrideRia.Game.audioManager.efxEnabled);
        Assert.Same(dlg.sprMusicOff, dlg.imgBtnMusic.sprite);
        Assert.False(dlg.goDebugPanel.activeSelf);
        dlg.OnBtnMusic();
        Assert.True(BrideRia.Game.audioManager.musicSource.isPlaying);
        Assert.Same(dlg.sprMusicOn, dlg.imgBtnMusic.sprite);
        NoErrors();
    }

    [Fact]
    public void PickingALanguageRewritesEveryTextAndTheChoiceIsKeptOverARestart()
    {
        // An en-US UI culture makes English the starting language.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Start();
        var label = Label("SC_NAME");
        Assert.Equal("Coins", label.text);
        var dlg = Show(Prefab<LanguageSelectDialog>(d => d.prefabCell = Prefab<SelectLanguageCell>().gameObject));
        var cells = dlg.transContent.GetComponentsInChildren<SelectLanguageCell>();
        // Two languages are listed, and the current one, English, carries the selected mark.
        Assert.Equal(new[] { "English", "简体中文" }, cells.Select(c => c.textDisplay.text));
        Assert.Equal(new[] { true, false }, cells.Select(c => c.imgSelectedIcon.enabled));

        // Picking the second language rewrites the existing label at once and moves the mark. The
        // choice is still in force after the restart.
        cells[1].OnBtnClick();
        Assert.Equal("金币", label.text);
        Assert.Equal(new[] { false, true }, cells.Select(c => c.imgSelectedIcon.enabled));

        Start();
        Assert.Equal(SystemLanguage.ChineseSimplified, L10N.Instance.CurLanguage);
        Assert.Equal("金币", Label("SC_NAME").text);
        NoErrors();
    }

    [Fact]
    public void LeavingAPlanetPastTheMinimumPromptsRateAndGoRateOpensTheLinkAndEndsThePrompts()
    {
        Start();
        BrideRia.Game.rateManager.prefabDialog = Prefab<DlgRateUs>().gameObject;
        Build<RateController>();
        // Leaving the planet one past RATING_MIN_PLANET starts the prompt with a delay: no dialog
        // after 130 frames, one by 140.
        Game.ship.currentTarget = Game.targetDataManager.GetObjectByID(Global.RATING_MIN_PLANET + 1);
        Build<GOPlanet>().OnEventAniLeaveFinish();
        Frames(130);
        Assert.Empty(Open<DlgRateUs>());
        Frames(10);
        var dlg = Assert.Single(Open<DlgRateUs>());
        Assert.Equal("Enjoying Escape? Please rate us!", dlg.textRate.text);

        // Go-rate opens the rate link, marks this version rated and closes the dialog; no later
        // prompt is allowed.
        dlg.OnBtnGoRate();
        Assert.True(Opened(RateLink));
        Assert.Equal(Application.version, RatedVersion);
        Frames(1);
        Assert.Empty(Open<DlgRateUs>());
        Assert.False(BrideRia.Game.rateManager.TryPromptRate());
        NoErrors();
    }

    [Fact]
    public void NoRatePromptOnLeavingTheMinimumPlanetOrTheOneAfterTheBeginnerPackPlanet()
    {
        Start();
        BrideRia.Game.rateManager.prefabDialog = Prefab<DlgRateUs>().gameObject;
        Build<RateController>();
        var planet = Build<GOPlanet>();
        // Leaving either of these planets gives no prompt within 140 frames.
        foreach (int id in new[] { Global.RATING_MIN_PLANET, Global.BEGINNER_PACK_PLANET + 1 })
        {
            Game.ship.currentTarget = Game.targetDataManager.GetObjectByID(id);
            planet.OnEventAniLeaveFinish();
            Frames(140);
            Assert.Empty(Open<DlgRateUs>());
        }
        NoErrors();
    }

    [Fact]
    public void RatePromptWaitsTheDelayFromTheFirstRunThenTheCooldownAndReturnsForANewVersion()
    {
        // Each call restarts with a rate config of delay 1 and cooldown 2, which the test
        // exercises in hours. A first play 1.5 h ago passes the 1 h delay, and a last prompt 3 h
        // ago passes the 2 h cooldown.
        Func<bool> restart = () =>
        {
            Start();
            BrideRia.Game.rateManager.prefabDialog = Prefab<DlgRateUs>(d => d.textRate.text = "Rate us!").gameObject;
            BrideRia.Game.rateManager.LoadConfig(new JSONObject("{\"text\":\"\",\"link\":\"" + RateLink + "\",\"delay\":1,\"cooldown\":2}"));
            return BrideRia.Game.rateManager.TryPromptRate();
        };
        // On a fresh start the first-play date is now, so the delay has not passed.
        Assert.False(restart());
        ObscuredPrefs.SetLong(RateManager.KeyFirstPlayDate, DateTime.Now.AddHours(-1.5).ToBinary());
        Assert.True(restart());
        Frames(1);
        Assert.Equal("Rate us!", Assert.Single(Open<DlgRateUs>()).textRate.text);
        // Right after a prompt the cooldown blocks another.
        Assert.False(BrideRia.Game.rateManager.TryPromptRate());

        ObscuredPrefs.SetLong(RateManager.KeyLastPromptDate, DateTime.Now.AddHours(-3).ToBinary());
        Assert.True(restart());
        // Once the current version is rated, even a passed cooldown gives no prompt. A different
        // rated version allows prompts again.
        BrideRia.Game.rateManager.RateCurVersion();
        ObscuredPrefs.SetLong(RateManager.KeyLastPromptDate, DateTime.Now.AddHours(-3).ToBinary());
        Assert.False(restart());
        ObscuredPrefs.SetString(RateManager.KeyRatedVersion, "0.0.1");
        Assert.True(restart());
        NoErrors();
    }

    [Fact]
    public void RateUsStarsSendFourOrFiveToTheRateLinkAndFewerToFeedbackMail()
    {
        Start();
        var prefab = Prefab<DlgEscapeRateUs>();
        var dlg = Show(prefab);
        // Three stars light the first three images and show feedback instead of rate. Feedback
        // opens a mail whose body ends with the player id, and it also marks this version rated.
        dlg.OnBtnStar(3);
        Assert.Equal(new[] { true, true, true, false, false }, new[] { dlg.imgStar1, dlg.imgStar2, dlg.imgStar3, dlg.imgStar4, dlg.imgStar5 }.Select(i => i.enabled));
        Assert.True(dlg.btnFeedback.gameObject.activeSelf);
        Assert.False(dlg.btnRate.gameObject.activeSelf);
        dlg.OnBtnFeedback();
        Assert.Contains(log, l => l.StartsWith("OpenURL: mailto:support@game.example?subject=Feedback&body=") && l.EndsWith("playerId%20" + API.UserId));
        Assert.Equal(Application.version, RatedVersion);

        dlg = Show(prefab);
        // Four stars show rate instead of feedback. Go-rate opens the link and closes the dialog.
        dlg.OnBtnStar(4);
        Assert.False(dlg.btnFeedback.gameObject.activeSelf);
        Assert.True(dlg.btnRate.gameObject.activeSelf);
        dlg.OnBtnGoRate();
        Assert.True(Opened(RateLink));
        Frames(1);
        Assert.Empty(Open<DlgEscapeRateUs>());
        NoErrors();
    }

    [Fact]
    public void ClosingTheAutoRatePromptTheConfiguredTimesMarksTheVersionRatedButClosesFromSettingsDoNotCount()
    {
        Start();
        var prefab = Prefab<DlgEscapeRateUs>();
        // A close from settings is not counted. The loop makes NO_POPUP_RATE_AFTER_CLOSE_N - 1
        // automatic closes, which leave the version unrated; the next automatic close marks it.
        prefab.source = DlgEscapeRateUs.Source.Setting;
        Show(prefab).OnBtnClose();
        prefab.source = DlgEscapeRateUs.Source.Auto;
        for (int i = 1; i < Global.NO_POPUP_RATE_AFTER_CLOSE_N; i++) Show(prefab).OnBtnClose();
        Assert.Equal("", RatedVersion);
        Show(prefab).OnBtnClose();
        Assert.Equal(Application.version, RatedVersion);
        NoErrors();
    }

    [Fact]
    public void RateButtonOpensTheRateLinkAndMarksTheVersionOnlyWhenALinkIsSet()
    {
        Start();
        var button = Build<RateButton>();
        // With an empty link the button opens nothing and marks nothing.
        BrideRia.Game.rateManager.LoadConfig(new JSONObject("{\"link\":\"\"}"));
        button.OnClick();
        Assert.DoesNotContain(log, l => l.StartsWith("OpenURL"));
        Assert.Equal("", RatedVersion);
        BrideRia.Game.rateManager.LoadConfig(new JSONObject("{\"link\":\"" + RateLink + "\"}"));
        button.OnClick();
        Assert.True(Opened(RateLink));
        Assert.Equal(Application.version, RatedVersion);
        NoErrors();
    }

    [Fact]
    public void FeedbackPostsTheFormAndWithoutANetworkShowsTheErrorAndStaysOpenAndTheButtonOpensMail()
    {
        Start();
        BrideRia.Game.feedbackManager.dialogPrefab = Prefab<FeedbackDialog>().gameObject;
        BrideRia.Game.feedbackManager.showFeedbackDialog();
        Frames(1);
        var dlg = Assert.Single(Open<FeedbackDialog>());
        // Confirming an empty form opens neither the indicator nor an alert, so only the feedback
        // dialog is open.
        dlg.OnButtonConfirm();
        Assert.Single(Open<Dialog>());

        dlg.fbContent.text = "More planets please";
        dlg.contactInfo.text = "pilot@example.com";
        // A filled form is posted and shows the indicator. Without a network the error alert
        // appears, the indicator goes and the feedback dialog stays open.
        dlg.OnButtonConfirm();
        Assert.Contains("POST " + FeedbackDialog.appCenterURL + "feedback", log);
        Assert.Contains(Open<Dialog>(), d => d.name.StartsWith("Indicator"));
        Assert.True(RunUntil(() => Shown("网络错误，请稍后再试"), 20));
        Frames(1);
        Assert.DoesNotContain(Open<Dialog>(), d => d.name.StartsWith("Indicator"));
        Assert.Single(Open<FeedbackDialog>());

        var button = Build<FeedbackButton>();
        Frames(1);
        button.GetComponent<Button>().onClick.Invoke();
        // The feedback button opens a mail whose body ends with the player id.
        Assert.Contains(log, l => l.StartsWith("OpenURL: mailto:service@game-support.example?subject=Feedback&body=") && l.EndsWith("playerId%20" + API.UserId));
        NoErrors();
    }

    [Fact]
    public void PromoteAndMoreGamesButtonsShowTheDownloadedConfigsAppsAndOpenTheirStores()
    {
        Start();
        BrideRia.Game.promoteManager.prefabDlgPopoutApp = Prefab<DlgPopoutApp>().gameObject;
        Build<PromoteButton>().OnClick();
        Frames(1);
        // Without a downloaded config there is no app to promote, so no popout opens.
        Assert.Empty(Open<DlgPopoutApp>());

        // Takes the built-in iOS config, drops its closing brace and appends popout and moregames
        // arrays. The result is written as the downloaded config.json that the restart then loads.
        var config = ((TextAsset)Resources.Load("Data/config_ios")).text.TrimEnd().TrimEnd('}');
        File.WriteAllText(Path.Combine(dataPath, "config.json"),
            config + ",\"popout\":[" + App("Rocket") + "," + App("Moon") + "],\"moregames\":[" + App("Mars") + "," + App("Venus") + "]}");
        Start();
        var promote = BrideRia.Game.promoteManager;
        promote.prefabDlgPopoutApp = Prefab<DlgPopoutApp>().gameObject;
        promote.prefabDlgMoreGames = Prefab<DlgMoreGames>(d => d.prefabMoreGameCell = Prefab<MoreGameCell>().gameObject).gameObject;
        var button = Build<PromoteButton>();
        // The popout cycles through the configured apps and wraps back to the first. Each confirm
        // opens that app's store link.
        foreach (var name in new[] { "Rocket", "Moon", "Rocket" })
        {
            button.OnClick();
            Frames(1);
            var popout = Assert.Single(Open<DlgPopoutApp>());
            Assert.Equal(name, popout.textTitle.text);
            Assert.Equal(name + " desc", popout.textContent.text);
            popout.OnButtonConfirm();
            Assert.True(Opened("https://store.example/" + name));
            Frames(1);
        }
        Assert.False(promote.HaveNewApp);

        var more = Build<MoreGameButton>();
        Frames(1);
        more.GetComponent<Button>().onClick.Invoke();
        Frames(1);
        // More games lists its configured apps in order, and a cell opens its store link.
        var cells = Assert.Single(Open<DlgMoreGames>()).transContent.GetComponentsInChildren<MoreGameCell>();
        Assert.Equal(new[] { "Mars", "Venus" }, cells.Select(c => c.textName.text));
        Assert.Equal(new[] { "Mars desc", "Venus desc" }, cells.Select(c => c.textDesc.text));
        cells[1].OnBtnClick();
        Assert.True(Opened("https://store.example/Venus"));
        NoErrors();
    }

    [Fact]
    public void ScreenshotCapturesIntoTheCanvasSavesThePngAndSharesItAndTheShareButtonSharesItsImage()
    {
        Start();
        var shot = Build<ButtonScreenshot>();
        var hud = new GameObject("hud");
        var logo = new GameObject("logo");
        logo.SetActive(false);
        shot.listGoHidens.Add(hud);
        shot.listGoShow.Add(logo);
        shot.prefabScreenshot = Prefab<CanvasScreenshot>().gameObject;
        // While capturing, the listed objects are hidden and the logo shown. The share text names
        // the current planet and the share link is the Android store link.
        shot.OnBtnClick();
        Assert.False(hud.activeSelf);
        Assert.True(logo.activeSelf);
        string text = "I reached " + Game.planetDataManager.GetPlanetByTarget(Game.ship.currentTarget).Name + " in Escape!";
        Assert.Equal(text, CanvasScreenshot.parameter.shareText);
        Assert.Equal("https://apps.example/escape-android", CanvasScreenshot.parameter.shareUrl);

        // Two frames later the screenshot canvas is open at screen width, and the hidden and shown
        // objects are restored.
        Frames(2);
        var canvas = Assert.Single(Open<CanvasScreenshot>());
        Assert.True(hud.activeSelf);
        Assert.False(logo.activeSelf);
        Assert.Equal(Screen.width, canvas.imgScreenshot.sprite.texture.width);

        // Download writes the PNG of the captured texture to screenshort.png and shows the saved
        // alert.
        canvas.OnBtnDownload();
        string path = Path.Combine(dataPath, "screenshort.png");
        Assert.Equal(CanvasScreenshot.texture.EncodeToPNG(), File.ReadAllBytes(path));
        Assert.True(Shown("Photo saved."));
        // Share starts an activity with the text, the link and the saved file, and counts one
        // share.
        canvas.OnBtnShare();
        Assert.Contains(log, l => l.Contains("startActivity") && l.Contains("EXTRA_TEXT, " + text + " https://apps.example/escape-android") && l.Contains("file://" + dataPath + "/screenshort.png"));
        Assert.Equal(1, Game.statistic.countShare);
        // Closing destroys the canvas and clears the static texture.
        canvas.OnBtnClose();
        Frames(1);
        Assert.Empty(Open<CanvasScreenshot>());
        Assert.Null(CanvasScreenshot.texture);

        // The share button writes its own texture to ShareImage.png, shares it with a fixed text
        // and counts a second share.
        var share = Build<ShareImageButton>();
        share.texture = new Texture2D(4, 4);
        share.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(share.texture.EncodeToPNG(), File.ReadAllBytes(Path.Combine(dataPath, "ShareImage.png")));
        Assert.Contains(log, l => l.Contains("startActivity") && l.Contains("EXTRA_TEXT, Come and escape with me!") && l.Contains("ShareImage.png"));
        Assert.Equal(2, Game.statistic.countShare);
        NoErrors();
    }
}
