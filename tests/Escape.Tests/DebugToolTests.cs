/*
 * Drives the game's debug tools, test scenes and demo scene through their button handlers in a
 * freshly booted play scene, then checks the game state, UI text, scene changes and animator
 * states those handlers leave behind. Play boots the game, records non-exception log messages so
 * that network and leaderboard callbacks can be counted with Logged, loads PlayScene and gives
 * Game.UI the dialog prefabs that ShowDialog and the tips, confirm and alert helpers open. Most
 * tests end with NoErrors once their asserts pass. Dispose resets the static switches the tests
 * can set before handing over to the base teardown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Game = Escape.Game;
using Object = UnityEngine.Object;

public class DebugToolTests : GameTest
{
    /// <summary>
    /// Filled from Application.logMessageReceived, which may fire off the main thread, so every
    /// read and write takes a lock on the list.
    /// </summary>
    readonly List<string> logs = new List<string>();

    // The debug switches are statics that outlive a test, as they outlive a scene.
    public override void Dispose()
    {
        DebugAlien.ShowAllAliens = DebugPlanet.PassExploreAni = false;
        DlgReturnEarth.parameter = null;
        // The leaderboard test leaves this set to a button label, so it is cleared here for the
        // tests that follow.
        GUI.tapped = null;
        base.Dispose();
    }

    /// <summary>A new game in the play scene, with the dialogs the UI helpers open; the game's log is kept (callbacks may log off the main thread).</summary>
    void Play()
    {
        Boot();
        // Exception entries are left out, so logs holds only the game's own messages.
        Application.logMessageReceived += (message, stackTrace, type) =>
        {
            if (type != LogType.Exception) lock (logs) logs.Add(message);
        };
        SceneManager.LoadScene("PlayScene");
        // A scene load finishes on a later frame, so one frame passes before the canvas and
        // prefabs are set up in the new scene.
        Frames(1);
        // Made after the load because loading a scene destroys the previous scene's objects; the
        // tests that change scene make another Canvas before showing further dialogs.
        new GameObject("Canvas", typeof(Canvas));
        Game.UI.prefabTips = Prefab<Dialog>().gameObject;
        Game.UI.prefabAlert = Prefab<Dialog>().gameObject;
        Game.UI.prefabConfirm = Prefab<Dialog>().gameObject;
        Game.UI.prefabIndicator = Prefab<Indicator>().gameObject;
        Game.tutCreater.prefabDlgTutorial = Prefab<DlgTutorial>().gameObject;  // a new player in the play scene gets the first tutorial tip
    }


    // The label a dropdown shows its choice in.
    static void Caption(Dropdown dropdown) { dropdown.captionText = new GameObject("Label", typeof(Text)).GetComponent<Text>(); }

    /// <summary>
    /// Counts by prefix, so a line with a trailing result, such as the upload request line, still
    /// matches.
    /// </summary>
    int Logged(string message) { lock (logs) return logs.Count(l => l.StartsWith(message)); }


    /// <summary>
    /// Opens a dialog from a fresh prefab of T through the shared UI and casts the result back to
    /// T.
    /// </summary>
    static T Show<T>() where T : Dialog { return (T)UI.ShowDialog(Prefab<T>().gameObject); }

    /// <summary>
    /// Dialogs without a content text are skipped, so a match means some open dialog shows exactly
    /// this text.
    /// </summary>
    static bool Shown(string text) { return Object.FindObjectsOfType<Dialog>().Any(d => d.textContent != null && d.textContent.text == text); }

    /// <summary>
    /// Only the base layer, index 0, is checked, by the name of its current state.
    /// </summary>
    static bool Playing(Animator animator, string state) { return animator.GetCurrentAnimatorStateInfo(0).IsName(state); }

    [Fact]
    public void DebugCurrencyMultipliesAndDividesSCAndHCByTenAndTheDivideKeepsOne()
    {
        Play();
        var tool = Build<DebugCurrency>();
        var p = Game.player;
        // Spending each full balance brings SC and HC to zero, so the tool then works from known
        // amounts of 100 and 50.
        p.Cost(Player.Currency.SC, p.SC);
        p.Cost(Player.Currency.HC, p.HC);
        p.AddCurrency(Player.Currency.SC, 100);
        p.AddCurrency(Player.Currency.HC, 50);

        tool.OnBtnAddSC();
        tool.OnBtnAddHC();
        // The current-amount labels are read only after a frame has passed.
        Frames(1);
        // Compared to six decimal places: 100 times ten is 1000 and 50 times ten is 500, and
        // dividing brings them back to 100 and 50.
        Assert.Equal(1000, p.SC, 6);
        Assert.Equal(500, p.HC, 6);
        Assert.Equal(Util.FormatMoney(p.SC), tool.textCurSC.text);
        Assert.Equal(Util.FormatMoney(p.HC), tool.textCurHC.text);
        tool.OnBtnSubSC();
        tool.OnBtnSubHC();
        Assert.Equal(100, p.SC, 6);
        Assert.Equal(50, p.HC, 6);

        // From zero, multiplying stays at 0, but dividing yields 1 rather than 0.
        p.Cost(Player.Currency.SC, p.SC);
        tool.OnBtnAddSC();
        Assert.Equal(0, p.SC);
        tool.OnBtnSubSC();
        Assert.Equal(1, p.SC);
        NoErrors();
    }

    [Fact]
    public void DebugTimeScaleDoublesTheRateGameUpdateAppliesAndHalvesItDownToOne()
    {
        Play();
        var tool = Build<DebugTimeScale>();
        // Two doublings take the multiplier from 1 to 4.
        tool.OnBtnAddTimeScale();
        tool.OnBtnAddTimeScale();
        double played = Game.statistic.realPlayTime;
        // The play time must grow by 4 seconds over these 45 frames, so the check expects them to
        // span one second of test time, multiplied by 4.
        Frames(45);
        Assert.Equal(4, Game.statistic.realPlayTime - played, 3);
        Assert.Equal(string.Format("{0:F1}", 4f), tool.textCurScale.text);

        // Three halvings from 4 give 2, then 1, and then stay at 1 instead of going to 0.5.
        tool.OnBtnSubTimeScale();
        tool.OnBtnSubTimeScale();
        tool.OnBtnSubTimeScale();
        Assert.Equal(1f, Game.debugSystem.timeMultiplier);
        NoErrors();
    }

    [Fact]
    public void DebugModifierListsShipAndEnginesThenBuildingsThenResearches()
    {
        Play();
        var dlg = Show<DebugModifier>();
        Frames(1);
        // The ship dump must open with the human multiplier, and the engine section must follow
        // after three line breaks, starting with the first engine's id.
        Assert.StartsWith(">>>>> ShipModifier: \n>Human:\n " + Game.ship.modifyHumanMultiplier + "\n", dlg.text.text);
        Assert.Contains("\n\n\n>>>>> EnginesModifier:\n>>>Engine" + Game.ship.engines[0].id + "\n>Alien:\n", dlg.text.text);
        // Each button replaces the whole text, which is why StartsWith holds for the building and
        // research dumps.
        dlg.OnBtnBuilding();
        Assert.StartsWith(">>>>> BuildingModifier:\n>>>Building" + Game.buildingSys.buildings[0].id + "\n", dlg.text.text);
        dlg.OnBtnResearch();
        Assert.StartsWith(">>>>>ResearchModifier:\n>>>Research" + Game.researchSys.researches[0].id + "\n>Cost:\n", dlg.text.text);
        Frames(1);
        NoErrors();
    }

    [Fact]
    public void DebugPlanetPutsTheShipFiveSecondsShortOfTheChosenTargetAndSetsTheExploreSkip()
    {
        Play();
        var tool = Build<DebugPlanet>();
        Caption(tool.dropdown);
        Frames(1);
        // Before any choice, the caption shows the first option, 1.
        Assert.Equal("1", tool.dropdown.captionText.text);
        tool.dropdown.value = 2;
        tool.OnEventButtonClicked();
        var target = Game.targetDataManager.objects[2];
        Assert.Equal(target.id, Game.ship.currentTarget.id);
        // The ship is placed five seconds of travel short of the target, clamped at zero: a
        // distance of 1000 at speed 30 leaves 850, while a distance of 100 at speed 30 leaves 0.
        Assert.Equal(Math.Max(0, target.distance - Game.ship.CurrentSpeed * 5), Game.ship.distance, 6);

        tool.toggle.isOn = true;
        tool.OnEventToggleChanged();
        Assert.True(DebugPlanet.PassExploreAni);
        NoErrors();
    }

    [Fact]
    public void DebugAlienShowsAliensNotYetFoundAsFound()
    {
        Play();
        var tool = Build<DebugAlien>();
        Frames(1);
        // With the switch off, the cell of an alien not yet found hides its star image; once the
        // switch is on, a newly bound cell shows it.
        Assert.False(AlienCell().imgStar.enabled);
        tool.toggle.isOn = true;
        tool.OnEventToggleChanged();
        Assert.True(AlienCell().imgStar.enabled);
        NoErrors();
    }

    // A cell of the all-aliens list for an alien not yet found.
    static UIAlienCell AlienCell()
    {
        var cell = Build<UIAlienCell>();
        // Three null sprites fill the star list that BindData reads from.
        cell.sprStars.AddRange(new Sprite[3]);
        // false marks the first alien as not yet found.
        cell.BindData(new MDAlien(Game.alienDataManager.objects[0].id, false));
        return cell;
    }

    [Fact]
    public void DebugBGMusicShowsThePlayingClipAndCyclesTheListBothWays()
    {
        Play();
        var music = Game.audioManager.musicSource;
        // A clip placed directly on the music source gives the label a known name to show before
        // any cycling.
        music.clip = new AudioClip { name = "Theme" };
        var tool = Build<DebugBGMusic>();
        tool.BGMusics.Add(new AudioClip { name = "A" });
        tool.BGMusics.Add(new AudioClip { name = "B" });
        Frames(1);
        Assert.Equal("Playing：Theme", tool.textCurPlay.text);

        // Going back from the start of the list wraps to its last clip, B; going forward from B
        // wraps to A, the first.
        tool.OnBtnLast();
        Assert.Equal("Playing：B", tool.textCurPlay.text);
        Assert.True(music.isPlaying);
        tool.OnBtnNext();
        Assert.Equal("Playing：A", tool.textCurPlay.text);
        Assert.Same(tool.BGMusics[0], music.clip);
        NoErrors();
    }

    [Fact]
    public void DebugOperateLogUploadFailsOfflineKeepingTheLogThatClearDeletes()
    {
        Play();
        OperateLogManager.Instance.LogFirstGame();
        var tool = Build<DebugOperateLog>();
        tool.OnBtnUpload();
        // The upload request is logged with an empty reply, and exactly one such line must appear
        // within the RunUntil limit.
        Assert.True(RunUntil(() => Logged("POST http://config.example/uploadlog.php = ") == 1, 30));
        // After the failed upload, the game-start entry is still in the stored JSON.
        Assert.Contains("\"PLY\"", OperateLogManager.Instance.ReadJSonData());

        tool.OnBtnClear();
        // Clearing removes the log file from the data folder, and reading afterwards gives an
        // empty string.
        Assert.False(File.Exists(Path.Combine(dataPath, "Escape_OperateLogs.json")));
        Assert.Equal(string.Empty, OperateLogManager.Instance.ReadJSonData());
        NoErrors();
    }

    [Fact]
    public void DebugPlayerDataSavesGoesToSwitchPlayerSceneAndClearsTheDataAndQuits()
    {
        Play();
        Game.player.Name = "tester";
        var tool = Build<DebugPlayerData>();
        tool.OnBtnSave();
        // Saving writes the game, player included, under the game-data key.
        Assert.Contains("\"player\"", ObscuredPrefs.GetString(Game.KeyGameData));
        tool.OnBtnChangePlayer();
        Frames(1);
        Assert.Equal("SwitchPlayerScene", SceneManager.GetActiveScene().name);

        // A fresh tool is built because the scene change destroyed the first one.
        Build<DebugPlayerData>().OnBtnClear();
        Assert.Equal(string.Empty, ObscuredPrefs.GetString(Game.KeyGameData));
        // Clearing wipes the stored data but leaves the running player as it was, and asks the
        // engine to quit.
        Assert.Equal("tester", Game.player.Name);
        Assert.True(Engine.QuitRequested);
        // Pausing afterwards must still leave the key empty, so the running game is not written
        // back over the cleared data.
        Engine.Pause(true);
        Assert.Equal(string.Empty, ObscuredPrefs.GetString(Game.KeyGameData));
        NoErrors();
    }

    [Fact]
    public void DebugUpdateCsvOfflineKeepsEachTableAndAsksForARestart()
    {
        Play();
        // Each table's text is captured by path so the offline update can be shown to change none
        // of them.
        var tables = Directory.GetFiles(dataPath, "*.csv").ToDictionary(f => f, File.ReadAllText);
        Assert.Contains(tables.Keys, f => f.EndsWith("globals.csv"));
        var dlg = Show<DebugUpdateCSV>();
        Frames(1);
        // This is the progress text before any file has been counted.
        Assert.Equal("--/--", dlg.textProgress.text);
        Assert.True(RunUntil(() => dlg.textProgress.text == "更新CSV成功，请重新启动游戏。", 60));
        // 22 files are queued, and one log line must report both the count and the file count as
        // 22.
        Assert.Equal(22, dlg.downloader.files.Count);
        Assert.Equal(tables, Directory.GetFiles(dataPath, "*.csv").ToDictionary(f => f, File.ReadAllText));
        Assert.Equal(1, Logged(">>> count:22  fileCount:22"));
        NoErrors();
    }

    [Fact]
    public void DebugPanelShowsFpsStatisticsAndTheReturnEarthConfirmAndResetsTheBeginnerPack()
    {
        Play();
        var panel = Build<DebugPanel>();
        // The engine list and progress bar it refers to are the play scene's own, which the panel never uses.
        Object.DestroyImmediate(panel.engineList.gameObject);
        Object.DestroyImmediate(panel.shipProgress.gameObject);
        // The statistic and return-earth dialogs are opened from the test's own prefabs.
        panel.dlgStatisticPrefab = Prefab<DlgStatistic>().gameObject;
        panel.prefabReturnEarthConfirm = Prefab<DlgReturnEarth>().gameObject;
        var pack = Build<BeginnerPackController>();
        Frames(1);
        Assert.StartsWith("FPS:", panel.textFPS.text);
        panel.OnBtnDebugOnOff();
        // One press of the on/off button leaves the panel shown.
        Assert.True(panel.isShow);

        panel.OnBtnStatistic();
        Frames(1);
        Assert.Equal(Game.statistic.countTapScreen.ToString(), Object.FindObjectOfType<DlgStatistic>().textTapTimes.text);

        panel.OnBtnReturnEarth();
        Frames(1);
        // Opening the confirm fills the static parameter from the ship's prestige humans and
        // multiplier; the dialog then shows the humans after a plus sign, and Dispose clears the
        // parameter.
        Assert.Equal(Game.ship.AmountOfPrestigeHuman(), DlgReturnEarth.parameter.prestigeHuman);
        Assert.Equal(Game.ship.MultiplierPrestige(), DlgReturnEarth.parameter.award);
        Assert.Contains("+" + Util.FormatAmount(DlgReturnEarth.parameter.prestigeHuman), Object.FindObjectOfType<DlgReturnEarth>().textCurPrestigeHuman.text);

        // Both flags are set first so the reset can be seen clearing each one.
        pack.HaveStartShowPack = pack.HaveBoughtPack = true;
        panel.OnBtnResetBeginnerPack();
        Assert.False(pack.HaveStartShowPack || pack.HaveBoughtPack);
        // Read with a default of true, so the assert passes only if the stored bought flag is
        // present and false.
        Assert.False(ObscuredPrefs.GetBool(BeginnerPackController.KeyHaveBoughtBeginnerPack, true));
        NoErrors();
    }

    [Fact]
    public void SettingsShowTheDebugPanelToTestersOnlyAndItsButtonsLoadTheTestScenes()
    {
        Play();
        // The debug panel object is forced off before each showing, so its state after a frame is
        // what the settings dialog decides from isTester.
        Assert.False(DebugPanelOfSettings(false).activeSelf);
        Assert.True(DebugPanelOfSettings(true).activeSelf);

        Show<DlgDebug>().OnBtnDebugShipScene();
        Frames(1);
        Assert.Equal("TestShipScene", SceneManager.GetActiveScene().name);
        // The new scene needs a Canvas before DlgDebug can be shown again.
        new GameObject("Canvas", typeof(Canvas));
        Show<DlgDebug>().OnBtnDebugPlanetScene();
        Frames(1);
        Assert.Equal("TestPlanets", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    GameObject DebugPanelOfSettings(bool tester)
    {
        Game.player.isTester = tester;
        var dlg = Show<DlgSetting>();
        dlg.goDebugPanel.SetActive(false);
        Frames(1);
        return dlg.goDebugPanel;
    }

    [Fact]
    public void DemoSceneShowsTipsConfirmAlertFeedbackAndAnIndicatorThatClosesAfterThreeSeconds()
    {
        Play();
        Game.feedbackManager.dialogPrefab = Prefab<FeedbackDialog>().gameObject;
        var demo = Build<DemoScene>();
        demo.OnButtonTips();
        Assert.True(Shown("this is a test tips"));
        demo.OnButtonConfirm();
        Frames(1);
        // Single needs exactly one open dialog with this text, and confirming must then show its
        // own message.
        Object.FindObjectsOfType<Dialog>().Single(d => d.textContent.text == "this is a test confirm").OnButtonConfirm();
        Assert.True(Shown("confirm button tapped"));
        Frames(1);
        demo.OnButtonConfirm();
        // Single here also requires that the first confirm closed after its button was pressed.
        Object.FindObjectsOfType<Dialog>().Single(d => d.textContent.text == "this is a test confirm").OnButtonCancel();
        Assert.True(Shown("confirm cacnel tapped"));
        demo.OnButtonAlert();
        Assert.True(Shown("this is a alert"));
        demo.OnButtonFeedback();
        Assert.NotNull(Object.FindObjectOfType<FeedbackDialog>());

        demo.OnButtonIndicator();
        // At the 45 frames per second that the time-scale test expects, three seconds is 135
        // frames, so the checks at 130 and 140 frames bracket the close.
        Frames(130);
        Assert.NotNull(Object.FindObjectOfType<Indicator>());
        Frames(10);
        Assert.Null(Object.FindObjectOfType<Indicator>());
        NoErrors();
    }

    [Fact]
    public void HomeScenePlaysOnlyOnceTheGameIsLoadedAndTestBGSceneRunsEmpty()
    {
        Play();
        SceneManager.LoadScene("HomeScene");
        Frames(1);
        // TestBGScene is only built, and running frames with it present is its whole check.
        Build<TestBGScene>();
        Build<HomeScene>().OnPlayButton();
        Frames(2);
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        // Errors are checked before the reset, so the frames that follow it are not covered.
        NoErrors();

        // After Engine.Reset the game no longer counts as loaded, so a new HomeScene sends play to
        // the loading scene instead.
        Engine.Reset();
        Build<HomeScene>();
        Frames(1);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TestShipSceneHidesTheEnginesAndPlaysTheEngineLaunchAndPlanetAnimations()
    {
        Play();
        SceneManager.LoadScene("TestShipScene");
        Frames(1);
        var scene = Build<TestShipScene>();
        // Gives the scene's ship one animated GOEngine, named Engine plus its id, for each engine
        // of the game's ship.
        foreach (var md in Game.ship.engines)
        {
            var slot = new GameObject("Engine" + md.id, typeof(Animator));
            slot.transform.SetParent(scene.ship.transform);
            scene.ship.engines.Add(slot.AddComponent<GOEngine>());
        }
        scene.dropdown.AddOptions(new List<string> { "1", "2" });
        Frames(1);
        scene.OnBtnRemoveAllEngine();
        Assert.All(scene.ship.engines, e => Assert.False(e.gameObject.activeSelf));

        // Option 1 is the second entry, so installing, upgrading and the later animator checks all
        // act on engines[1].
        scene.dropdown.value = 1;
        var engine = scene.ship.engines[1];
        scene.OnBtnInstallNewEngine();
        Assert.True(engine.gameObject.activeSelf);
        Assert.True(Playing(engine.animator, "BeforeInstall"));
        scene.OnBtnSUpgradeEngine();
        Assert.True(Playing(engine.animator, "SmallUpgrade"));
        scene.OnBtnBUpgradeEngine();
        Assert.True(Playing(engine.animator, "BigUpgrade"));

        // The launch steps are pressed in order, each checked by the state its animator enters.
        scene.OnBtnPrepareLaunch();
        Assert.True(Playing(scene.shipLaunch.animator, "BeforeLaunch"));
        scene.OnBtnLaunch();
        Assert.True(Playing(scene.shipLaunch.animator, "Launching0"));
        scene.OnButtonPlanetArriving();
        Assert.True(Playing(scene.planet.animatorPlanet, "Enter") && Playing(scene.ship.animator, "EnterPlanet"));
        scene.OnButtonPlanetLeaving();
        Assert.True(Playing(scene.planet.animatorPlanet, "Leave") && Playing(scene.ship.animator, "LeavePlanet"));
        scene.OnButtonAutoPass();
        Assert.True(Playing(scene.planet.animatorPlanet, "AutoPass"));

        scene.OnButtonBack();
        Frames(1);
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Fact]
    public void TestPlanetsShowsTheChosenPlanetReportsItsMissingPrefabAndLeavesAGivenPlanet()
    {
        Play();
        var scene = Build<TestPlanets>();
        // With no planet, leaving reports an error instead of acting.
        scene.planet = null;
        Caption(scene.dropDown);
        Frames(1);
        var planets = Game.planetDataManager.objects;
        // Captions pair the 1-based number with the planet's name, so option 0 shows 1 followed by
        // the first planet's name.
        Assert.Equal("1 " + planets[0].Name, scene.dropDown.captionText.text);
        scene.OnBtnLeave();
        Assert.Equal("Error: Create Planet First", scene.textStatus.text);

        scene.dropDown.value = 2;
        scene.OnBtnEnter();
        Assert.True(scene.goPlanelInfo.activeSelf);
        Assert.Equal("ID: " + planets[2].id, scene.textID.text);
        Assert.Equal("Name: " + planets[2].Name, scene.textName.text);
        // Entering looks for a prefab named GOPlanet_ plus the caption; none is found, so the
        // status reports the failure while the info panel still shows the ID and name.
        Assert.Equal("Failed: Can't find prefab >> GOPlanet_" + scene.dropDown.captionText.text, scene.textStatus.text);
        scene.textStatus.text = "";
        scene.OnBtnAutoPass();
        // Auto-pass runs into the same missing prefab and colours the status red.
        Assert.Equal(Color.red, scene.textStatus.color);
        Assert.StartsWith("Failed: Can't find prefab", scene.textStatus.text);

        scene.planet = Build<GOPlanet>();
        // With a planet set, looping is refused until that planet has left; leaving then hides the
        // info panel and plays Leave.
        scene.OnBtnLoop();
        Assert.Equal("Error: Leave cur planet first", scene.textStatus.text);
        scene.OnBtnLeave();
        Assert.Equal("Status: Leaved", scene.textStatus.text);
        Assert.False(scene.goPlanelInfo.activeSelf);
        Assert.True(Playing(scene.planet.animatorPlanet, "Leave"));
        NoErrors();
    }

    [Fact]
    public void LeaderBoardSceneButtonsPostTheTestScoreAndLogTheTopRanks()
    {
        Play();
        var scene = Build<LeaderBoardScene>();
        // A board of its own: the cloud stand-in keeps what is saved for the whole run.
        scene.gameObject.AddComponent<LeaderBoard>().leaderBoard = "GameScore" + Guid.NewGuid().ToString("N");
        // Each label is pressed for one frame: two posts of the test score, then a load.
        foreach (var button in new[] { "添加GameScore", "添加GameScore", "Load" })
        {
            GUI.tapped = button;
            Frames(1);
        }
        // Waits until two succ lines and two [0||123] lines have been logged.
        Assert.True(RunUntil(() => Logged("[0||123]") == 2 && Logged("succ") == 2));
        var board = scene.GetComponent<LeaderBoard>();
        board.PostScore(7, "pilot");
        Assert.True(RunUntil(() => Logged("succ") == 3));
        List<LeaderBoard.Score> scores = null;
        board.LoadTopRanks(s => scores = s);
        Assert.True(RunUntil(() => scores != null));
        // The top ranks list the two button posts first and then the score of 7, in that order.
        Assert.Equal(new[] { "Test Player", "Test Player", "pilot" }, scores.Select(s => s.info));
        NoErrors();
    }

    [Fact]
    public void SwitchPlayerSceneCreatesPlayersSwitchesBackToOnesGameAndDeletesIt()
    {
        Play();
        SceneManager.LoadScene("SwitchPlayerScene");
        Frames(1);
        var scene = PlayerSwitcher();
        // With no selection, only Create can be used.
        Assert.Equal("---", scene.textSelected.text);
        Assert.False(scene.btnLoad.interactable || scene.btnDelete.interactable);
        Assert.True(scene.btnCreate.interactable);
        scene.OnCreatePlayerButton();
        Assert.Equal("Player0", Game.player.Name);
        // The player list is stored as the comma-joined names of the players.
        Assert.Equal("Player0", ObscuredPrefs.GetString("KeyPlayerList"));
        Frames(1);
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        new GameObject("Canvas", typeof(Canvas));

        SceneManager.LoadScene("SwitchPlayerScene");
        Frames(1);
        scene = PlayerSwitcher();
        Assert.Equal("Player0", scene.textSelected.text);
        Assert.Equal(new[] { "Player0", "---" }, scene.textPlayers.Select(t => t.text));
        Assert.False(scene.btnPlayers[1].interactable);
        // HC is noted before Player1 exists, so loading Player0 back can be shown to restore its
        // balance, untouched by the 20 HC given to Player1.
        var hc = Game.player.HC;
        scene.OnCreatePlayerButton();
        Assert.Equal("Player1", Game.player.Name);
        Game.player.AddCurrency(Player.Currency.HC, 20);
        scene.OnPlayerSelected(0);
        scene.OnLoadPlayerButton();
        Assert.Equal("Player0", Game.player.Name);
        Assert.Equal(hc, Game.player.HC);
        // Deleting acts on the selected Player0, clears the selection and leaves only Player1 in
        // the list.
        scene.OnDeletePlayerButton();
        Assert.Equal("---", scene.textSelected.text);
        Assert.Equal("Player1", ObscuredPrefs.GetString("KeyPlayerList"));
        scene.OnCreatePlayerButton();
        // The new player is Player2, not Player0, even though Player0 was deleted.
        Assert.Equal("Player1,Player2", ObscuredPrefs.GetString("KeyPlayerList"));
        Frames(1);
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    // The scene with two player slots, each a button and its label.
    SwitchPlayerScene PlayerSwitcher()
    {
        var scene = Build<SwitchPlayerScene>();
        scene.btnPlayers = new List<Button>();
        scene.textPlayers = new List<Text>();
        for (int i = 0; i < 2; i++)
        {
            var slot = new GameObject("Player" + i, typeof(Button));
            slot.transform.SetParent(scene.transform);
            scene.btnPlayers.Add(slot.GetComponent<Button>());
            // Each label is made a child of its slot's button object.
            scene.textPlayers.Add(new GameObject("Text", typeof(Text)).GetComponent<Text>());
            scene.textPlayers[i].transform.SetParent(slot.transform);
        }
        Frames(1);
        return scene;
    }

    [Fact]
    public void TestSceneCreatesTwentyNumberedCellsFromEachTemplateAndClearsThem()
    {
        Play();
        var scene = Build<TestScene>();
        scene.gameobject.AddComponent<Text>();
        scene.preafab.AddComponent<Text>();
        // Each template yields 20 cells numbered from 0, so there are 40 children and cells[20] is
        // the first cell of the second batch.
        scene.OnBtnCreateFromGameObject();
        scene.OnBtnCreateFromPrefab();
        Assert.Equal(40, scene.transContent.childCount);
        Assert.Equal("Cell 19", scene.cells[19].GetComponent<Text>().text);
        Assert.Equal("Cell 0", scene.cells[20].GetComponent<Text>().text);
        // Clearing empties both the list and the content transform.
        scene.OnBtnClearAllCell();
        Assert.Empty(scene.cells);
        Assert.Equal(0, scene.transContent.childCount);
        NoErrors();
    }
}
