/*
 * Tests the game's server calls, the leaderboard and display-name dialogs, the operation log and
 * the saved statistics, built on the GameTest harness. The constructor sends console output into a
 * StringWriter, so Logged can count exact log lines to see which server calls went out and how
 * they ended. Dispose restores the console and clears GS.Error. Setting GS.Error to "down" makes
 * server calls fail, which several tests use for the failure path. Most tests start from Boot or
 * from Play and advance with Frames so that deferred work runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrideRia;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Game = Escape.Game;
using Object = UnityEngine.Object;

public class ServerTests : GameTest
{
    /// <summary>
    /// Collects every console write for the whole test. TextWriter.Synchronized wraps it in the
    /// constructor so that concurrent writes are serialized.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// The console writer from before the test, captured at construction. Without it Dispose could
    /// not restore the console, and later tests would keep writing into this buffer.
    /// </summary>
    readonly TextWriter console = Console.Out;

    // The game's log (Debug.Log writes it to the console) is kept to see which calls went out.
    public ServerTests() { Console.SetOut(TextWriter.Synchronized(output)); }

    /// <summary>
    /// Undoes the constructor's redirection and the forced server error before the base teardown,
    /// so neither carries into the next test.
    /// </summary>
    public override void Dispose()
    {
        Console.SetOut(console);
        GS.Error = null;
        base.Dispose();
    }

    /// <summary>
    /// Counts whole output lines equal to the given text, trimming a trailing '\r' so CRLF output
    /// still matches. For example, output "a\r\nb\r\na\r\n" splits into "a\r", "b\r", "a\r" and "".
    /// Logged("a") is then 2, and a line that only contains "a" is not counted.
    /// </summary>
    int Logged(string line)
    {
        return output.ToString().Split('\n').Count(l => l.TrimEnd('\r') == line);
    }

    // T woken in the scene, as a copy of its prefab.
    static T Make<T>() where T : Component { return Object.Instantiate(Prefab<T>()); }

    // The play scene on a new game, with its canvas and the UI's alert and tips prefabs.
    void Play()
    {
        Boot();
        // SceneManager.LoadScene finishes on the next frame, so the single Frames call is needed
        // before the scene's objects exist.
        SceneManager.LoadScene("PlayScene");
        Frames(1);
        // A canvas is made for dialogs to open under. Alert and tips both use the plain Dialog
        // prefab, so Shown can read their text from textContent.
        new GameObject("Canvas", typeof(Canvas));
        BrideRia.Game.UI.prefabAlert = Prefab<Dialog>().gameObject;
        BrideRia.Game.UI.prefabTips = Prefab<Dialog>().gameObject;
        Build<SpaceObjectManager>();
    }

    static string[] Shown()
    {
        // Returns the content text of every Dialog in the scene, including the game's alerts.
        return Object.FindObjectsOfType<Dialog>().Select(d => d.textContent.text).ToArray();
    }

    /// <summary>
    /// Moves the ship to the planet with the debug call, then prestiges and ignores the callback.
    /// In these tests planet 6 gives 300, and a further prestige at planet 7 brings the total to
    /// 900.
    /// </summary>
    static void Prestige(int planet)
    {
        Game.ship.DebugGoPlanet(planet);
        API.Prestige((ok, human) => { });
    }

    /// <summary>
    /// Builds the leaderboard dialog with its three lists bound to this week, last week and total,
    /// and with one shared cell prefab. Each list starts inactive and the current tab's toggle is
    /// turned on, so opening it loads only that board.
    /// </summary>
    static DlgLeaderboard Leaderboard()
    {
        var dlg = Make<DlgLeaderboard>();
        var cell = Prefab<LeaderboardCell>().gameObject;
        dlg.currentLBList.leaderboardType = global::Leaderboard.THIS_WEEK;
        dlg.lastLBList.leaderboardType = global::Leaderboard.LAST_WEEK;
        dlg.totalLBList.leaderboardType = global::Leaderboard.TOTAL;
        foreach (var list in new[] { dlg.currentLBList, dlg.lastLBList, dlg.totalLBList })
        {
            list.prefabCell = cell;
            list.gameObject.SetActive(false);
        }
        dlg.tglCurrent.isOn = true;
        return dlg;
    }

    static void Tab(DlgLeaderboard dlg, Toggle toggle)
    {
        // Exactly one toggle ends up on, the same state a user's tap leaves. The dialog is then
        // told and one frame passes so the newly selected list can load.
        foreach (var t in new[] { dlg.tglCurrent, dlg.tglLast, dlg.tglTotal }) t.isOn = t == toggle;
        dlg.OnTglValueChanged();
        Frames(1);
    }

    [Fact]
    public void LeaderboardDialogShowsEachBoardWithOwnRankKeepsTheScoresAndCountsDownToMonday()
    {
        Play();
        Game.player.Name = "pilot";
        // The name is set on both the player and the server, so the single row shows "pilot".
        API.ChangeDisplayName("pilot", ok => { });
        Prestige(6);
        var dlg = Leaderboard();
        // Two frames let the current board load and fill its rows.
        Frames(2);

        var list = dlg.currentLBList;
        Assert.False(list.goLoading.activeSelf);
        Assert.Equal(1, list.transContent.childCount);
        var row = list.transContent.GetChild(0).GetComponent<LeaderboardCell>();
        Assert.Equal(new[] { "1", "pilot", Util.FormatAmount(300) }, new[] { row.textRank.text, row.textName.text, row.textScore.text });
        Assert.Equal(Color.white, row.textName.color);
        Assert.Equal("1", list.selfRankCell.textRank.text);
        Assert.Equal(300, Game.statistic.PrestigeHuman);
        Assert.Equal("1", dlg.CurLBRank);
        Assert.Equal(Util.FormatAmount(300), dlg.CurLBScore);

        // Last week has no entries, so the list is empty and both the list's own rank cell and the
        // dialog's CurLBRank show "--". CurLBRank follows the selected tab.
        Tab(dlg, dlg.tglLast);
        Assert.Equal(0, dlg.lastLBList.transContent.childCount);
        Assert.Equal("--", dlg.lastLBList.selfRankCell.textRank.text);
        Assert.Equal("--", dlg.CurLBRank);

        // A second prestige before the total tab loads: the total reaches 900, while the weekly
        // PrestigeHuman is expected to stay 300.
        Prestige(7);
        Tab(dlg, dlg.tglTotal);
        Assert.Equal(1, dlg.totalLBList.transContent.childCount);
        Assert.Equal(Util.FormatAmount(900), dlg.totalLBList.selfRankCell.textScore.text);
        Assert.Equal(900, Game.statistic.TotalPrestigeHuman);
        Assert.Equal(300, Game.statistic.PrestigeHuman);

        // Rebuilds the expected countdown to the next Monday at UTC midnight. For Wednesday (3),
        // (1 - 3 + 7) % 7 = 5, so the target is five days after today's date. On a Monday days is
        // 0 and 7 is used, so the target is a week away, not now.
        Func<string> countdown = () =>
        {
            var now = DateTime.UtcNow;
            int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
            var left = now.Date.AddDays(days == 0 ? 7 : days) - now;
            return L10N.T("TEXT_LEADERBOARD_AWARD_CD") + "<color=#fbb747ff>" + Util.FormatLBAwardTime(left.TotalSeconds) + "</color>";
        };
        var before = countdown();
        Frames(1);
        // Either the value from before or the value from after the frame is accepted, since the
        // clock may tick into a new formatted second meanwhile.
        Assert.Contains(dlg.textAwardCD.text, new[] { before, countdown() });
    }

    [Fact]
    public void LeaderboardThatFailsShowsTheAlertAndKeepsTheScores()
    {
        Play();
        Prestige(6);
        // A local total set before the server goes down; after the failed loads it must still be
        // 5, not overwritten.
        Game.statistic.TotalPrestigeHuman = 5;
        GS.Error = "down";
        var dlg = Leaderboard();
        Frames(2);
        Tab(dlg, dlg.tglTotal);

        // The failure alert is expected twice, once for the board loaded at open and once for the
        // total tab.
        Assert.Equal(2, Shown().Count(t => t == L10N.T("TEXT_GET_LEADERBOARD_FAILED")));
        Assert.False(dlg.currentLBList.goLoading.activeSelf);
        Assert.Equal(0, dlg.currentLBList.transContent.childCount);
        Assert.Equal(5, Game.statistic.TotalPrestigeHuman);
        Assert.Equal(0, Game.statistic.PrestigeHuman);
        Assert.Equal("--", dlg.CurLBRank);
    }

    [Fact]
    public void PlaySceneAsksForANameAndTheDialogSetsItOnPlayerAndServer()
    {
        Play();
        // The play scene is expected to open the name dialog by itself, which RunUntil waits for.
        var scene = Build<PlayScene>();
        scene.prefabChangeDisplayName = Prefab<ChangeDisplayNameDialog>().gameObject;
        Assert.True(RunUntil(() => Object.FindObjectOfType<ChangeDisplayNameDialog>() != null));
        var dlg = Object.FindObjectOfType<ChangeDisplayNameDialog>();
        Frames(2);
        // OK stays disabled until a name is typed, then enables after a frame.
        Assert.False(dlg.btnOK.interactable);

        dlg.inputFiledName.text = "pilot";
        Frames(1);
        Assert.True(dlg.btnOK.interactable);
        dlg.OnBtnChange();
        Frames(1);
        // The dialog has been destroyed, and Unity's overloaded equality makes a destroyed object
        // compare equal to null.
        Assert.True(dlg == null);
        Assert.Equal("pilot", Game.player.Name);
        Assert.Equal("pilot", API.UserDisplayName);
    }

    [Fact]
    public void AnEmptyNameIsRefusedAndASavedNameIsSentAtBootWhenTheServerHasNone()
    {
        Play();
        var dlg = Make<ChangeDisplayNameDialog>();
        Frames(1);
        // An empty name shows the format error alert and changes neither the local nor the server
        // name.
        dlg.OnBtnChange();
        Assert.Contains(L10N.T("TEXT_NICKNAME_ERROR_FORMAT"), Shown());
        Assert.Equal("", Game.player.Name);
        Assert.True(string.IsNullOrEmpty(API.UserDisplayName));

        Game.player.Name = "pilot";
        // Pausing and then booting again acts as a restart. Boot is expected to send the locally
        // saved name because the server still has none, and to log the success exactly once.
        Engine.Pause(true);
        Boot();
        Assert.Equal("pilot", API.UserDisplayName);
        Assert.Equal(1, Logged("[Success] API.ChangeDisplayName..."));
    }

    [Fact]
    public void BootUploadsDeviceInfoAndSavesAndPlaySceneUploadsPlayerInfoEveryFiveMinutes()
    {
        Play();
        // Boot fetches the config and logs the request.
        Assert.Contains("GET https://config.example/?", output.ToString());
        Assert.Equal(1, Logged("[Success] Uploaded Device Info To GameSparks..."));
        // At boot each of these saved parts is uploaded exactly once.
        foreach (var key in new[] { "statistic", "researchSys", "buildingSys" })
            Assert.Equal(1, Logged("Player Saved >>" + key + "<< To GameSparks..."));

        // Finding an alien saves only alienSys, once.
        Game.alienSys.FindNewAlien(Game.alienDataManager.objects[0].id, LogSource.DEBUG);
        Assert.Equal(1, Logged("Player Saved >>alienSys<< To GameSparks..."));

        Game.player.Name = "pilot";
        Build<PlayScene>();
        Frames(2);
        Assert.Equal(1, Logged("[Success] Uploaded Player Info To GameSparks..."));
        // Frames(n, 1f) advances n frames of one second each. With the first upload at the start,
        // 299 s is still short of 300 s (five minutes), so the count stays 1. Two more seconds
        // pass it, and the second upload follows.
        Frames(299, 1f);
        Assert.Equal(1, Logged("[Success] Uploaded Player Info To GameSparks..."));
        Frames(2, 1f);
        Assert.Equal(2, Logged("[Success] Uploaded Player Info To GameSparks..."));
    }

    [Fact]
    public void EachServerCallAnswersOnceThroughItsCallbackOnSuccessAndOnError()
    {
        Boot();
        Game.ship.DebugGoPlanet(6);
        // Calls each API method once and records each callback's arguments in order. Because the
        // list is checked right after run returns, every callback must already have fired, exactly
        // once, before then.
        Func<List<string>> run = () =>
        {
            var got = new List<string>();
            API.SaveStatisticData(Game.statistic.dumpJson(), ok => got.Add("save " + ok));
            API.UploadDeviceInfo(ok => got.Add("device " + ok));
            API.UploadPlayerInfo(ok => got.Add("player " + ok));
            API.UploadLogByAction("Test", null, ok => got.Add("log " + ok));
            API.ChangeDisplayName("pilot", ok => got.Add("name " + ok));
            API.Prestige((ok, human) => got.Add("prestige " + ok + " " + human));
            foreach (var lb in new[] { global::Leaderboard.THIS_WEEK, global::Leaderboard.LAST_WEEK, global::Leaderboard.TOTAL })
                API.GetLeaderboard(lb, 10, (ok, list, self) => got.Add(lb + " " + ok + " " + list.Count + " " + (self.HasField("rank") ? self.GetField("rank").str : "-")));
            API.GetAccountDetail((ok, tester) => got.Add("account " + ok + " " + tester));
            API.LoadPlayer((ok, json) => got.Add("load " + ok + " " + json));
            return got;
        };

        Assert.Equal(new[] { "save True", "device True", "player True", "log True", "name True", "prestige True 300",
            "THIS_WEEK True 1 1", "LAST_WEEK True 0 --", "TOTAL True 1 1", "account True False", "load False " }, run());
        Assert.Equal("pilot", API.UserDisplayName);

        // With the error, every call answers False, prestige reports 0 humans, and the boards are
        // empty with no self rank. The statistic save also logs its error line with the server's
        // JSON.
        GS.Error = "down";
        Assert.Equal(new[] { "save False", "device False", "player False", "log False", "name False", "prestige False 0",
            "THIS_WEEK False 0 -", "LAST_WEEK False 0 -", "TOTAL False 0 -", "account False False", "load False " }, run());
        Assert.Equal(1, Logged("Error Saving Player Data...>>key:statistic [<color=#FF0000FF>{\"error\":\"down\"}</color>]"));

        // After GS.Reset the calls still answer False. An unknown board value (9) gives a null
        // list and a null self, and the failed player save logs no error line.
        GS.Reset();
        GS.Error = "down";
        var signedOut = new List<string>();
        API.SavePlayerData(Game.player.dumpJson(), ok => signedOut.Add("save " + ok));
        API.Prestige((ok, human) => signedOut.Add("prestige " + ok + " " + human));
        API.GetLeaderboard((Leaderboard)9, 10, (ok, list, self) => signedOut.Add("other " + ok + " " + (list == null) + " " + (self == null)));
        Assert.Equal(new[] { "save False", "prestige False 0", "other False True True" }, signedOut);
        Assert.Equal(0, Logged("Error Saving Player Data...>>key:player [<color=#FF0000FF>{\"error\":\"down\"}</color>]"));
    }

    [Fact]
    public void OperationsAreLoggedToTheFileAndUploadedAndTheDebugPanelPostsAndClearsIt()
    {
        Boot();
        var file = Path.Combine(dataPath, "Escape_OperateLogs.json");
        // A baseline, since Boot itself may already have uploaded logs.
        int uploads = Logged("[Success]Log Uploaded To GameSparks...");
        // Adding currency writes one entry to the log file and uploads it at once.
        Game.player.AddCurrency(Player.Currency.HC, 5, LogSource.TASK, 7);
        Assert.Equal(uploads + 1, Logged("[Success]Log Uploaded To GameSparks..."));

        var entries = new JSONObject(OperateLogManager.Instance.ReadJSonData()).list;
        var last = entries[entries.Count - 1];
        // The last entry holds action "GHC", object 5, p1 the source and p2 the extra argument,
        // plus a status with the current HC.
        Assert.Equal(new[] { "GHC", "5", "TASK", "7" }, new[] { "action", "object", "p1", "p2" }.Select(k => last.GetField(k).str));
        Assert.Equal(Game.player.HC.ToString(), last.GetField("status").GetField("hc").str);

        var panel = Build<DebugOperateLog>();
        // Upload posts the file to the log endpoint. Clear deletes the file, after which
        // ReadJSonData returns "".
        panel.OnBtnUpload();
        Assert.Equal(1, Logged("POST http://config.example/uploadlog.php"));
        panel.OnBtnClear();
        Assert.False(File.Exists(file));
        Assert.Equal("", OperateLogManager.Instance.ReadJSonData());
    }

    [Fact]
    public void AnOperationWhoseUploadFailsIsStillKeptInTheFile()
    {
        Boot();
        // Cleared first, so the file holds only this test's two entries.
        OperateLogManager.Instance.ClearLocalJSon();
        GS.Error = "down";
        Game.player.AddCurrency(Player.Currency.HC, 5, LogSource.AD, 1);
        OperateLogManager.Instance.LogUseSkill(3);
        // Both uploads fail and log it, yet both entries stay in the file in the order they were
        // made.
        Assert.Equal(2, Logged("[Failed]Log Uploaded To GameSparks... [<color=#FF0000FF>{\"error\":\"down\"}</color>]"));
        var entries = new JSONObject(OperateLogManager.Instance.ReadJSonData()).list;
        Assert.Equal(new[] { "GHC", "SKL" }, entries.Select(e => e.GetField("action").str));
    }

    [Fact]
    public void StatisticsMoveWithPlayAreSavedAndTheDialogShowsThem()
    {
        Play();
        Game.player.Name = "pilot";
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        var scene = Build<PlayScene>();
        scene.ship.speedLabel.AddComponent<Text>();
        scene.ship.speedLabel.AddComponent<AutoFlyLabel>();
        Frames(1);
        Game.player.tutTipsStep = 2; // the first tip has been shown, so a touch on the pad launches
        // The first touch launches. Completing the launch animation lets the next three touches
        // count as taps; the launch touch is not counted, since countTapScreen ends at 3.
        LeanTouch.RaiseFingerDown(new LeanFinger());
        scene.shipLaunch.OnAniAfterLaunchComplete();
        for (int i = 0; i < 3; i++) LeanTouch.RaiseFingerDown(new LeanFinger());
        // Forty-five frames of flight give a maximum distance above zero.
        Frames(45);
        var share = Build<ShareImageButton>();
        share.texture = new Texture2D(2, 2);
        share.GetComponent<Button>().onClick.Invoke();

        var stat = Game.statistic;
        Assert.Equal(3, stat.countTapScreen);
        Assert.Equal(1, stat.countShare);
        Assert.True(stat.maxDistance > 0);
        double distance = stat.maxDistance, speed = stat.maxSpeed;
        // Pause and then Boot act as a restart. The play scene comes back and all four statistics
        // must match what was saved.
        Engine.Pause(true);

        Boot();
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        stat = Game.statistic;
        Assert.Equal(new[] { 3, 1, distance, speed }, new[] { stat.countTapScreen, stat.countShare, stat.maxDistance, stat.maxSpeed });
        double played = stat.realPlayTime;
        // Rebuilding the statistic's links must leave the play time unchanged.
        stat.SetupRelationship();
        Assert.Equal(played, stat.realPlayTime);
        var dlg = Make<DlgStatistic>();
        Frames(1);
        Assert.Equal("3", dlg.textTapTimes.text);
        Assert.Equal(Util.FormatDistance(stat.maxDistance), dlg.textMaxDistance.text);
        Assert.Equal(Util.FormatSpeed(stat.maxSpeed), dlg.textMaxSpeed.text);
        Assert.Equal("0", dlg.textLoginDays.text);
        Assert.Equal("1", dlg.textRateReturnEarth.text);
    }

    [Fact]
    public void LoginDaysCountEachNewDateAndTheStreakBreaksAfterAMissedDay()
    {
        Boot();
        var stat = Game.statistic;
        double days = stat.DaysHaveLogin;
        Action resume = () => Engine.Pause(false);

        // A last game yesterday counts one more login day and a streak of 1. Resuming again the
        // same day changes nothing. A last game three days back counts another day but resets the
        // streak to 0.
        stat.dateLastGame = DateTime.UtcNow.AddDays(-1).ToBinary();
        resume();
        Assert.Equal(new[] { days + 1, 1 }, new[] { stat.DaysHaveLogin, stat.DaysContinuous });
        resume();
        Assert.Equal(new[] { days + 1, 1 }, new[] { stat.DaysHaveLogin, stat.DaysContinuous });
        stat.dateLastGame = DateTime.UtcNow.AddDays(-3).ToBinary();
        resume();
        Assert.Equal(new[] { days + 2, 0 }, new[] { stat.DaysHaveLogin, stat.DaysContinuous });
    }
}
