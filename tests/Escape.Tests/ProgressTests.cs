/*
 * Checks the game's progression on a booted game: engine and building upgrades with their cost
 * curves and boosts, research and its modifiers, offline income, and the return to Earth through
 * the server. Play and Restart each boot the game with a canvas, and only Play loads PlayScene.
 * The facts pause the engine before a Restart and then read back, or edit through SavedAgo, the
 * stored save. Give and SC are shortcuts into Game.player, and PastPlanetFive and ReturnEarthCell
 * set up the state and dialog prefabs that the return-to-Earth facts share.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BrideRia;
using GameSparks.Core;
using UnityEngine;
using Xunit;
using Game = Escape.Game;
using Object = UnityEngine.Object;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

// Engines, buildings, research, offline income and the return to Earth.
public class ProgressTests : GameTest
{
    // The app started again, as a new process.
    void Restart()
    {
        Boot();
        AddCanvas();
    }

    // A new game in the play scene, with the scene's canvas.
    void Play()
    {
        Boot();
        SceneManager.LoadScene("PlayScene");
        Frames(1);
        AddCanvas();
    }

    // The Game object's serialized prefab of the "new" badge that a cell shows while it can be unlocked.
    static void Badges()
    {
        // Set before the research cell is built in the research fact.
        Game.promptManager.prefabNewCell = Engine.MakeAsset(new GameObject("New"));
    }

    static void AddCanvas() { new GameObject("Canvas", typeof(Canvas)); }


    /// <summary>
    /// Read live each time, so an assert after an upgrade sees the new balance.
    /// </summary>
    static double SC { get { return Game.player.SC; } }

    static void Give(double sc, double science = 0)
    {
        // Both currencies are added on every call, science too when it is 0.
        Game.player.AddCurrency(Player.Currency.SC, sc);
        Game.player.AddCurrency(Player.Currency.Science, science);
    }

    // ---- engines ----

    [Fact]
    public void AModifierFoldsOneValuePerKeyReplacesByKeyAndDropsARemovedKey()
    {
        // Modifiers fold by multiplying: 100·2·1.5 = 300. Replacing alien1 with 3 gives 100·3·1.5
        // = 450, and dropping research1 leaves 100·3 = 300. Clearing all of them leaves the base
        // of 100.
        var speed = new Modifiable<double>(100, (a, b) => a * b);
        speed.SetModifier("alien1", 2);
        speed.SetModifier("research1", 1.5);
        Assert.Equal(300, speed.ModifiedValue);
        speed.SetModifier("alien1", 3);
        Assert.Equal(450, speed.ModifiedValue);
        speed.RemoveModifier("research1");
        Assert.Equal(300, (double)speed);
        speed.ClearModifiers();
        Assert.Equal(100, speed.ModifiedValue);
    }

    [Fact]
    public void EngineCellUnlocksThenUpgradesByTheChosenStepWithItsBoostAndTheShipSpeedsUp()
    {
        Play();
        var engine = Game.ship.engines[0];
        var cell = Build<UIEngineCell>();
        cell.prefabEngineInfo = Prefab<UIEngineInfo>().gameObject;
        cell.BindData(engine);
        Frames(1);
        Give(10000);
        double speed = Game.ship.CurrentSpeed;

        // The first upgrade from level 0 costs 50 SC and adds 50 to the ship speed.
        cell.OnBtnUpgrade();
        Assert.Equal(1, engine.level);
        Assert.Equal(10000 - 50, SC, 6);
        Assert.Equal(speed + 50, Game.ship.CurrentSpeed, 6);

        var adjuster = Build<UIUpgradeAdjuster>();
        Frames(1);
        // The handler is called by hand after setting the toggle. X10 becomes the chosen step, X1
        // turns off, and X10 can't be pressed again.
        adjuster.tglX10.isOn = true;
        adjuster.OnTglX10Changed();
        Assert.Equal(Upgradable.Level.X10, Game.player.curUpgradeLevel);
        Assert.False(adjuster.tglX1.isOn);
        Assert.False(adjuster.tglX10.interactable);

        double sc = SC;
        cell.OnBtnUpgrade();
        Assert.Equal(11, engine.level);
        // Levels 2 to 11 cost 50·1.15^k for k from 1 to 10. Their geometric sum is
        // 50·1.15·(1.15^10−1)/0.15, about 1167.5 SC.
        Assert.Equal(sc - 50 * 1.15 * (Math.Pow(1.15, 10) - 1) / 0.15, SC, 6);
        // At level 11 the speed is 50 plus 20 per level past the first, 50 + 200 = 250, times a
        // boost of 2, giving 500. The info panel shows the next boost at Lv.25 and a progress of
        // 1/3.
        Assert.Equal((50 + 20 * 10) * 2, engine.Speed, 6);
        Assert.Equal("+" + Util.FormatSpeed(500), cell.textSpeed.text);
        Assert.Equal("Lv.11", cell.textLevel.text);

        cell.OnBtnInfo();
        var info = Object.FindObjectOfType<UIEngineInfo>();
        Assert.Equal("+" + Util.FormatSpeed(500), info.textSpeed.text);
        // The SC rate shown is CalcMoneyByDistance of that 500 speed.
        Assert.Equal("+" + Util.FormatMoney(Game.ship.CalcMoneyByDistance(500)) + "/s", info.textSC.text);
        Assert.Equal("Lv.25", info.textNextBoostLevel.text);
        Assert.Equal(string.Format(L10N.T("TEXT_ENGINE_BOOST_SINGLE_REWARD"), 2.0), info.textSingleBoostAward.text);
        Assert.Equal("1/3", info.textProgress.text);
        NoErrors();
    }

    [Fact]
    public void UpgradeStepsTakeOneLevelFirstThenMaxAffordableOrUpToTheNextBoostAndWithoutScNothing()
    {
        Play();
        var engine = Game.ship.engines[0];
        Game.player.curUpgradeLevel = Upgradable.Level.X100;
        // X100 with 0 SC: Upgrade returns false and the level stays at 0.
        Assert.False(engine.Upgrade());
        Assert.Equal(0, engine.level);

        // With exactly 50 SC and X100 chosen, the first level is bought on its own and the balance
        // ends at 0.
        Give(50);
        Assert.True(engine.Upgrade());
        Assert.Equal(1, engine.level);
        Assert.Equal(0, SC, 6);

        Game.player.curUpgradeLevel = Upgradable.Level.XNext;
        // Adding exactly Cost on XNext lifts the engine from 1 to 10, so Cost is the price of the
        // whole chosen step.
        Give(engine.Cost);
        Assert.True(engine.Upgrade());
        Assert.Equal(10, engine.level);

        Game.player.curUpgradeLevel = Upgradable.Level.XMax;
        // Level 11 costs 50·1.15^10, and 12 and 13 cost that times 1.15 and 1.15². XMax counts 3
        // affordable levels and leaves the extra 1 SC.
        double single = 50 * Math.Pow(1.15, 10);
        Give(single * (1 + 1.15 + 1.15 * 1.15) + 1);
        Assert.Equal(3, engine.CountLevel());
        Assert.True(engine.Upgrade());
        Assert.Equal(13, engine.level);
        Assert.Equal(1, SC, 6);

        // With 1 SC left, X100 buys nothing and the level stays at 13.
        Game.player.curUpgradeLevel = Upgradable.Level.X100;
        Assert.False(engine.Upgrade());
        Assert.Equal(13, engine.level);
        Assert.Equal(1, SC, 6);
        NoErrors();
    }

    [Fact]
    public void AllEngineBoostComesWhenTheLowestEngineCrossesItsLevelAndAReloadKeepsBoostsAndStep()
    {
        Play();
        var boosts = new List<MDEngine.Boost>();
        // Records each boost notification; this test is the listener key and is removed after the
        // upgrades.
        NotificationCenter.AddEventListener(MDEngine.Notify_EngineUpgradeBoost, this, o => boosts.Add((MDEngine.Boost)o));
        Game.player.curUpgradeLevel = Upgradable.Level.XNext;
        Give(1e7);
        var engines = Game.ship.engines;
        // Engines 1, 2 and then 0 each get two XNext upgrades, so engine 0 is the last to reach
        // level 10. Three notifications are expected. Only the last one carries the all-engine
        // boost of 2, and every engine then has a boost of 4.
        foreach (var e in new[] { engines[1], engines[2], engines[0] })
        {
            e.Upgrade();
            e.Upgrade();
        }
        NotificationCenter.RemoveEventListener(MDEngine.Notify_EngineUpgradeBoost, this);

        Assert.All(engines, e => Assert.Equal(10, e.level));
        Assert.Equal(3, boosts.Count);
        Assert.False(boosts[0].HaveAllBoost);
        Assert.Equal(2, boosts[2].AllBoost);
        Assert.Equal(4, boosts[2].CurEngineBoost);
        Assert.All(engines, e => Assert.Equal(4, e.modifyBoost.ModifiedValue));
        double speed = Game.ship.CurrentSpeed;

        // After the pause and Restart, the chosen step, the boosts and the ship speed are all
        // expected back as they were.
        Game.ship.Launch();
        Engine.Pause(true);
        Restart();
        Assert.Equal(Upgradable.Level.XNext, Game.player.curUpgradeLevel);
        Assert.All(Game.ship.engines, e => Assert.Equal(4, e.modifyBoost.ModifiedValue));
        Assert.Equal(speed, Game.ship.CurrentSpeed, 6);
        NoErrors();
    }

    // ---- buildings ----

    [Fact]
    public void BuildingCellUnlocksAtItsPriceThenUpgradesAlongTheCurveAndBuildingsMakeScienceEachFrame()
    {
        Play();
        var building = Game.buildingSys.buildings[0];
        var cell = Build<UIBuildingCell>();
        cell.BindData(building);
        Frames(1);
        // 200 unlocks the first building, and the next level costs 300·1.2 = 360, which is exactly
        // what is left afterward.
        Give(200 + 300 * 1.2);

        cell.OnBtnUpgrade();
        Assert.Equal(1, building.level);
        Assert.Equal(360, SC, 6);
        double science = Game.player.Science;
        // 45 frames are expected to add one science, to three decimals.
        Frames(45);
        Assert.Equal(science + 1, Game.player.Science, 3);

        // X10 with 360 SC buys only level 2, which produces 1.5 per second, and the balance ends
        // at 0.
        Game.player.curUpgradeLevel = Upgradable.Level.X10;
        cell.OnBtnUpgrade();
        Assert.Equal(2, building.level);
        Assert.Equal(0, SC, 6);
        Assert.Equal("Lv.2", cell.textLevel.text);
        Assert.Equal("+" + Util.FormatMoney(1.5) + "/s", cell.textProduce.text);

        // With 0 SC another press changes nothing.
        cell.OnBtnUpgrade();
        Assert.Equal(2, building.level);
        NoErrors();
    }

    // ---- research ----

    [Fact]
    public void ResearchCellPaysScienceUpToFiveLevelsABuildingLevelAndItsModifierSpeedsTheEngines()
    {
        Play();
        Badges();
        var research = Game.researchSys.GetResearchByID(1);
        var cell = Build<UIResearchCell>();
        cell.BindData(research);
        Give(250, 1000);
        Frames(1);
        // SC and science are enough, yet the button stays off until the first building has a
        // level.
        Assert.False(cell.btnUpgrade.interactable);

        Game.buildingSys.buildings[0].Upgrade();
        var engine = Game.ship.engines[0];
        engine.Upgrade();
        double speed = engine.Speed;
        Frames(1);
        Assert.True(cell.btnUpgrade.interactable);

        double science = Game.player.Science;
        // Level 1 costs 5 science and sets engine speed to 1.1 times its value.
        cell.OnBtnUpgrade();
        Assert.Equal(1, research.level);
        Assert.Equal(science - 5, Game.player.Science, 6);
        Assert.Equal(speed * 1.1, engine.Speed, 6);
        Assert.Equal("Lv 1/5", cell.textLevel.text);

        // Five levels give 1.5 rather than 1.1^5, so each level adds 0.1 to one factor. At level
        // 5, with the building at level 1, the button turns off.
        for (int i = 0; i < 4; i++) cell.OnBtnUpgrade();
        Frames(1);
        Assert.Equal(5, research.level);
        Assert.Equal(speed * 1.5, engine.Speed, 6);
        Assert.False(cell.btnUpgrade.interactable);
        NoErrors();
    }

    [Fact]
    public void BuyAllUpgradesEveryResearchThatCanBeAndEachModifierReachesWhatItNames()
    {
        Play();
        var cell = Build<UIResearchBuyAllCell>();
        // Enough SC for one level of every building, and ample science.
        Give(22200, 1e6);
        foreach (var b in Game.buildingSys.buildings) b.Upgrade();
        var engine = Game.ship.engines[0];
        double cost = engine.Cost, produce = Game.buildingSys.TotalProduce();
        Frames(1);
        Assert.True(cell.btnBuy.interactable);

        // One buy puts every research at level 1. Each modifier then reads 1.1, and the engine
        // cost takes a factor of 0.95.
        cell.OnBtnBuy();
        Assert.All(Game.researchSys.researches, r => Assert.Equal(1, r.level));
        Assert.Equal(cost * 0.95, engine.Cost, 6);
        Assert.Equal(produce * 1.1, Game.buildingSys.TotalProduce(), 6);
        Assert.Equal(1.1, Game.skillSys.SkillTap().modifyResearch.ModifiedValue, 6);
        Assert.Equal(1.1, Game.goSkillRunner.GetSkillByKey("SK_BLACKHOLE").modifierDuration.ModifiedValue, 6);
        Assert.Equal(1.1, Game.ship.modifyOfflineSCRate.ModifiedValue, 6);
        Assert.Equal(1.1, Game.buildingSys.modifierOfflineSceneceRate.ModifiedValue, 6);
        // Research 7's next price is its base times 1.5 for one level, with the same 0.95 factor
        // as the engine cost.
        Assert.Equal(Game.researchDataManager.GetObjectByID(7).costBase * Math.Pow(1.5, 1) * 0.95,
            Game.researchSys.GetResearchByID(7).Cost, 6);

        // A second buy lifts every research to level 2.
        cell.OnBtnBuy();
        Assert.All(Game.researchSys.researches, r => Assert.Equal(2, r.level));
        NoErrors();
    }

    // ---- offline income ----

    // The save says it was made the given seconds ago.
    static void SavedAgo(double seconds)
    {
        var json = new JSONObject(ObscuredPrefs.GetString(Game.KeyGameData, "{}"));
        // The field holds DateTime.ToBinary of the UTC time that many seconds ago. The JSON is
        // written back under the same key so the next Restart loads it.
        json.GetField("player").GetField("dateLastSave").i = DateTime.UtcNow.AddSeconds(-seconds).ToBinary();
        ObscuredPrefs.SetString(Game.KeyGameData, json.ToString());
    }

    // A flying ship with the first building (one science a second), saved.
    void FlyingAndSaved()
    {
        Play();
        Game.ship.Launch();
        Game.ship.LaunchComplete();
        Give(200);
        Game.buildingSys.buildings[0].Upgrade();
        Engine.Pause(true);
    }

    [Fact]
    public void OfflineIncomeAtStartPaysScDistanceAndScienceForTheTimeAwayShownFromTheShowDialogCallOfItsPrefab()
    {
        FlyingAndSaved();
        SavedAgo(600);
        Restart();
        var income = Game.offlineIncome;
        // The range allows for the time that passes between writing the save and booting.
        Assert.InRange(income.time, 600, 620);
        Assert.True(income.showOfflineIncome);
        // 100 distance and one science per second away. SC pays 0.1 per unit for the first 1000
        // and a tenth of that beyond: with 600 s, 60000 distance gives 100 + 59000·0.01 = 690.
        Assert.Equal(100 * income.time, income.distance, 3);
        Assert.Equal(income.time, income.science, 3);
        Assert.Equal(1000 * 0.1 + (income.distance - 1000) * 0.1 * 0.1, income.sc, 3);
        Assert.Equal(income.sc, SC, 6);
        Assert.Equal(income.science, Game.player.Science, 6);
        // The income is already credited after Restart, yet the ship's distance is expected at
        // 1000.
        Assert.Equal(1000, Game.ship.distance);

        var dlg = (UIOfflineIncome)UI.ShowDialog(Prefab<UIOfflineIncome>().gameObject);
        Frames(1);
        Assert.Equal(Util.FormatMoney(income.sc), dlg.textSC.text);
        Assert.Equal(Util.FormatDistance(income.distance), dlg.textDistance.text);
        Assert.Equal(Util.FormatMoney(income.science), dlg.textScience.text);
        Assert.True(dlg.panelScience.activeSelf);
        NoErrors();
    }

    [Fact]
    public void OfflineIncomeOnResumeFromTheCallsThePauseHandlerMakesIsDoubledByTheRewardedVideo()
    {
        FlyingAndSaved();
        // Setting dateLastSave in memory and calling CalcIncome stands for a resume without a
        // restart.
        Game.player.dateLastSave = DateTime.UtcNow.AddSeconds(-600).ToBinary();
        Game.offlineIncome.CalcIncome();
        var income = Game.offlineIncome;
        Assert.True(income.showOfflineIncome);

        // The Game object's serialized indicator prefab.
        Game.UI.prefabIndicator = Prefab<Indicator>().gameObject;
        var ads = Build<AdVideoController>();
        ads.prefabOfflineReward = Prefab<DlgOfflineADReward>().gameObject;
        var dlg = (UIOfflineIncome)UI.ShowDialog(Prefab<UIOfflineIncome>().gameObject);
        Frames(1);
        // RunUntil waits for the reward dialog. A frame later the offline dialog compares equal to
        // null, as Unity objects do once destroyed.
        dlg.OnBtnWatchAD();
        Assert.True(RunUntil(() => Object.FindObjectOfType<DlgOfflineADReward>() != null));
        Frames(1);
        Assert.True(dlg == null);
        var reward = Object.FindObjectOfType<DlgOfflineADReward>();
        Assert.Equal(Util.FormatMoney(income.sc), reward.textSC.text);
        // Collecting pays the same sc and science once more on top of what CalcIncome already
        // paid.
        double sc = SC, science = Game.player.Science;
        reward.OnBtnCollect();
        Assert.Equal(sc + income.sc, SC, 6);
        Assert.Equal(science + income.science, Game.player.Science, 6);
        NoErrors();
    }

    [Fact]
    public void OfflineTimeIsCappedShownOnlyPastTheMinimumAndNothingIsPaidToAShipOnThePad()
    {
        FlyingAndSaved();
        var income = Game.offlineIncome;
        // 40 hours away is capped at 36 hours, 129600 seconds.
        Game.player.dateLastSave = DateTime.UtcNow.AddHours(-40).ToBinary();
        income.CalcIncome();
        Assert.Equal(36 * 3600, income.time);

        // Two minutes is below the minimum for showing the dialog, but science still accrues.
        Game.player.dateLastSave = DateTime.UtcNow.AddMinutes(-2).ToBinary();
        double science = Game.player.Science;
        income.CalcIncome();
        Assert.False(income.showOfflineIncome);
        Assert.True(Game.player.Science > science);

        // A save time an hour in the future gives 0 rather than a negative time.
        Game.player.dateLastSave = DateTime.UtcNow.AddHours(1).ToBinary();
        income.CalcIncome();
        Assert.Equal(0, income.time);

        // A ship that is Stopped earns no offline time.
        Game.ship.status = Ship.State.Stopped;
        Game.player.dateLastSave = DateTime.UtcNow.AddHours(-1).ToBinary();
        income.CalcIncome();
        Assert.Equal(0, income.time);
        NoErrors();
    }

    // ---- return to Earth ----

    // Test set-up: the ship has passed planet 5 and explored planet 3, the first livable one.
    static void PastPlanetFive()
    {
        Game.ship.Launch();
        Game.ship.LaunchComplete();
        // Target 6 with a history maximum of 5 meets CanPrestige, as the not-yet fact checks.
        Game.ship.currentTarget = Game.targetDataManager.GetObjectByID(6);
        Game.ship.distance = 18000;
        Game.ship.lastCanLiveTarget = Game.targetDataManager.GetObjectByID(3);
        Game.statistic.maxHistoryPlanetId = 5;
    }

    UIReturnEarthCell ReturnEarthCell()
    {
        var cell = Build<UIReturnEarthCell>();
        // The three prefabs are named NotFound, Can and CanNot, so the facts can tell from the
        // "(Clone)" name which one the cell opened. Only Can carries the connect dialog, and
        // CanNot has canReturnEarth off.
        cell.prefabDlgReturnEarthNotFound = Prefab<Dialog>().gameObject;
        cell.prefabDlgReturnEarthNotFound.name = "NotFound";
        var can = Prefab<DlgReturnEarth>();
        can.name = "Can";
        can.prefabConnectEarth = Prefab<DlgConnectEarth>().gameObject;
        cell.prefabDlgCanReturnEarth = can.gameObject;
        var cannot = Prefab<DlgReturnEarth>();
        cannot.name = "CanNot";
        cannot.canReturnEarth = false;
        cell.prefabDlgCanNotReturnEarth = cannot.gameObject;
        return cell;
    }

    [Fact]
    public void ReturnEarthFromTheCellThroughTheServerResetsTheRunRaisesTheMultiplierAndReloadsPlayScene()
    {
        Play();
        PastPlanetFive();
        Give(10000, 100);
        Game.ship.engines[0].Upgrade();
        Game.buildingSys.buildings[0].Upgrade();
        Game.researchSys.GetResearchByID(1).Upgrade();
        // Kept from before the tap skill's upgrade: after the return the skill is expected back at
        // this level, while research 1 keeps its level 1.
        int tapLevel = Game.skillSys.SkillTap().level;
        Assert.True(Game.skillSys.SkillTap().Upgrade());
        double human = Game.ship.AmountOfPrestigeHuman();
        Assert.True(human > 0);

        var cell = ReturnEarthCell();
        cell.OnBtnReturnEarth();
        Frames(1);
        var dlg = Object.FindObjectOfType<DlgReturnEarth>();
        Assert.Equal("Can(Clone)", dlg.name);
        Assert.Equal(" <color=#fbb747ff>+" + Util.FormatAmount(human) + "</color>", dlg.textCurPrestigeHuman.text);
        // The text shows +200%. After the return MultiplierReturnEarth is expected at 3 and the
        // speed at 3·100.
        Assert.Equal("<color=#fbb747ff>+" + Util.FormatAmount(200) + "%</color>", dlg.textCurMultiplier.text);

        dlg.OnBtnReturnEarth();
        Frames(1);
        Assert.Equal(DlgConnectEarth.State.Connecting, Object.FindObjectOfType<DlgConnectEarth>().state);
        // RunUntil waits for the cell to be destroyed, which the reload of PlayScene does.
        Assert.True(RunUntil(() => cell == null));
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Game.statistic.MultiplierReturnEarth);
        Assert.Equal(human, Game.statistic.PrestigeHuman);
        // The run is reset: no SC, distance 0, the ship Stopped and every engine and building at
        // level 0.
        Assert.Equal(0, SC);
        Assert.Equal(0, Game.ship.distance);
        Assert.Equal(Ship.State.Stopped, Game.ship.status);
        Assert.All(Game.ship.engines, e => Assert.Equal(0, e.level));
        Assert.All(Game.buildingSys.buildings, b => Assert.Equal(0, b.level));
        Assert.Equal(tapLevel, Game.skillSys.SkillTap().level);
        Assert.Equal(1, Game.researchSys.GetResearchByID(1).level);
        Assert.Equal(3 * 100, Game.ship.CurrentSpeed, 6);

        // The reloaded scene's Awake shows the returning dialog; its animation ends in the event.
        AddCanvas();
        var returning = Prefab<DlgReturningEarth>();
        returning.prefabHumanTransfered = Prefab<DlgHumanTransfered>().gameObject;
        var scene = Prefab<PlayScene>();
        scene.prefabReturningEarth = returning.gameObject;
        // SetParent(null) moves the prefab instance to the scene root.
        scene.transform.SetParent(null);
        Object.FindObjectOfType<DlgReturningEarth>().OnAniEventFinished();
        var done = Object.FindObjectOfType<DlgHumanTransfered>();
        Assert.Equal(Util.FormatAmount(human), done.textHavePrestigeHuman.text);
        Assert.Equal(Util.FormatAmount(200) + "%", done.textHaveMultiplier.text);
        NoErrors();
    }

    [Fact]
    public void ReturnEarthCellOpensNotFoundBeforeALivablePlanetAndNotYetUntilPastThePrestigePlanet()
    {
        Play();
        var cell = ReturnEarthCell();
        // With no livable planet found yet, the NotFound dialog opens.
        cell.OnBtnReturnEarth();
        Frames(1);
        Assert.NotNull(GameObject.Find("NotFound(Clone)"));

        // With a livable planet known but target 4, CanNot opens, showing a 50% multiplier and the
        // too-early text formatted with 4.
        Game.ship.lastCanLiveTarget = Game.targetDataManager.GetObjectByID(3);
        Game.ship.currentTarget = Game.targetDataManager.GetObjectByID(4);
        cell.OnBtnReturnEarth();
        Frames(1);
        var dlg = Object.FindObjectOfType<DlgReturnEarth>();
        Assert.Equal("CanNot(Clone)", dlg.name);
        Assert.Equal("<color=#5e7ea0ff>+" + Util.FormatAmount(50) + "%</color>", dlg.textCurMultiplier.text);
        Assert.Equal(string.Format(L10N.T("PRESTIGE_TOO_EARLY"), 4), dlg.textPrestigeCondition.text);

        // Target 5 with a history maximum of 5 is still too early, and target 6 is enough.
        Game.ship.currentTarget = Game.targetDataManager.GetObjectByID(5);
        Game.statistic.maxHistoryPlanetId = 5;
        Assert.False(Game.ship.CanPrestige());
        Game.ship.currentTarget = Game.targetDataManager.GetObjectByID(6);
        Assert.True(Game.ship.CanPrestige());
        NoErrors();
    }

    [Fact]
    public void AFailedPrestigeCallShowsRetryAndChangesNothingAndTheRetryReturnsToEarth()
    {
        Play();
        PastPlanetFive();
        Give(50);
        Game.ship.engines[0].Upgrade();
        var cell = ReturnEarthCell();
        cell.OnBtnReturnEarth();
        Frames(1);
        // With GS.Error set, the connect dialog is expected to end in ConnectFailed and show retry
        // and the failure text. The return count stays at 0 and the engine at level 1.
        GS.Error = "timeout";
        Object.FindObjectOfType<DlgReturnEarth>().OnBtnReturnEarth();
        var connect = Object.FindObjectOfType<DlgConnectEarth>();
        Assert.True(RunUntil(() => connect.state == DlgConnectEarth.State.ConnectFailed));
        Assert.True(connect.goBtnRetry.activeSelf);
        Assert.Equal(L10N.T("PRESTIGE_CONNECTING_EARTH_FAILED"), connect.textDesc.text);
        Assert.Equal(0, Game.statistic.countReturnEarth);
        Assert.Equal(1, Game.ship.engines[0].level);

        // Clearing the error and retrying hides the retry button and completes the return, which
        // counts it and resets the engine.
        GS.Error = null;
        connect.OnBtnRetry();
        Assert.False(connect.goBtnRetry.activeSelf);
        Assert.True(RunUntil(() => cell == null));
        Assert.Equal(1, Game.statistic.countReturnEarth);
        Assert.Equal(0, Game.ship.engines[0].level);
        NoErrors();
    }
}
