/*
 * Drives the game's collection features end to end. Each test calls Start to boot the game into
 * PlayScene with a Canvas, builds or instantiates UI components, and wires prefabs made in the
 * test into their fields. It then calls button handlers or system methods directly and checks
 * currency, counts and the text the components show. All results are read back through the static
 * Game object and its systems (player, alienSys, achievementSys, dailyRewardSys, taskSys). Calls
 * to Frames sit between an action and the checks on what a component shows, and Shown picks up the
 * dialog of a type found last. One test calls Start a second time, after pausing the engine, to
 * check what starting again on the save keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Game = Escape.Game;

/// <summary>Exploring planets, aliens, the alien market, achievements, the daily reward and tasks.</summary>
public class CollectionTests : GameTest
{
    /// <summary>An app start on the save in dataPath (a new game if none), then the play scene with its canvas.</summary>
    void Start()
    {
        // The scene is loaded only when the boot left another scene active, and one frame follows
        // before anything is built in it.
        Boot();
        if (SceneManager.GetActiveScene().name != "PlayScene") { SceneManager.LoadScene("PlayScene"); Frames(1); }
        new GameObject("Canvas", typeof(Canvas));
        // Both prompt prefabs point at the same bare RectTransform object; the badge checks below
        // look for a child named UIPrompt under a cell or button.
        Game.promptManager.promptPrefab = Game.promptManager.prefabNewCell = Prefab<RectTransform>().gameObject;
    }

    UIAlienCell AlienCellPrefab()
    {
        var cell = Prefab<UIAlienCell>();
        // Three placeholder sprites, one per star level, made on a null texture, so each gets an
        // empty name in the stub.
        cell.sprStars = Enumerable.Range(0, 3).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToList();
        cell.prefabDlgAlienInfo = Prefab<DlgAlienInfo>().gameObject;
        return cell;
    }

    /// <summary>The ship as the play scene holds it: a slot for each engine and a speed label.</summary>
    static GOShip Fit(GOShip ship)
    {
        ship.speedLabel.AddComponent<Text>();
        // One slot per engine in Game.ship.engines, so ship.engines lines up with them index by
        // index.
        for (int i = 0; i < Game.ship.engines.Count; i++)
        {
            var slot = new GameObject("Engine", typeof(Animator), typeof(GOEngine));
            slot.transform.SetParent(ship.transform);
            ship.engines.Add(slot.GetComponent<GOEngine>());
        }
        return ship;
    }

    GameObject LootPrefab() { return Prefab<DlgLootInfo>().gameObject; }

    /// <summary>The play scene's currency display, whose coins fly when HC or SC is paid out.</summary>
    void CurrencyDisplayInScene()
    {
        var display = Build<CurrencyDisplay>();
        display.prefabFlyingHC = display.prefabFlyingSC = Prefab<FlyingCurrency>().gameObject;
    }


    /// <summary>
    /// Gives null when none exists, which ends the loot-dialog loop in the market test; with
    /// several, it takes the last one FindObjectsOfType returns.
    /// </summary>
    static T Shown<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(); }

    static string AlienName(int id) { return Game.alienDataManager.GetObjectByID(id).Name; }

    [Fact]
    public void ExploringAPlanetPaysItsTargetFindsItsAliensCountsTheVisitAndRevealsTheLoot()
    {
        Start();
        // Launch and LaunchComplete come in that order before the jump to planet 1, and the test
        // then waits until the ship reports Looping.
        Game.ship.Launch(); Game.ship.LaunchComplete(); Game.ship.DebugGoPlanet(1);
        Assert.True(RunUntil(() => Game.ship.status == Ship.State.Looping));
        Fit(Build<GOShip>());
        var info = Build<UIPlanetInfo>();
        var panel = Build<GOExplorePlanet>();
        var cards = panel.goPlanetLoot.lootInfos;
        // Three cards for planet 1's loot: 50 SC, 1 HC and the one alien it finds, matching the
        // +50, +1 and +1 labels checked below.
        for (int i = 0; i < 3; i++) cards.Add(Build<GOLootInfo>(panel.goPlanetLoot.gameObject));
        Frames(1);
        Assert.True(info.btnExplore.gameObject.activeSelf);
        double sc = Game.player.SC, hc = Game.player.HC;

        info.OnBtnExplore();
        Assert.Equal(sc + 50, Game.player.SC);
        Assert.Equal(hc + 1, Game.player.HC);
        Assert.Equal(1, Game.alienSys.dictAliens[1].Count);
        Assert.Equal(1, Game.planetSys.dictPlanetExplore[1].ExploreTimes);
        Assert.False(Game.planetSys.JudgeNeedExplore(Game.planetDataManager.GetObjectByID(1)));
        Assert.Equal("Not habitable", panel.textLiveEnable.text);

        // After the result animation event the cards show their counts; the third card, the alien,
        // shows its star group with the second star off.
        panel.OnEvnetAniBeforeResultFinish();
        Assert.Equal(new[] { "+50", "+1", "+1" }, cards.Select(c => c.textCount.text));
        Assert.True(cards[2].goStars.activeSelf && !cards[2].goStar2.activeSelf);
        // The first card is clicked here and again in the loop; raycasts stay off after each click
        // until every card has been clicked and a frame has passed.
        cards[0].OnBtnClick();
        foreach (var card in cards)
        {
            Frames(1);
            Assert.False(panel.canvasGroup.blocksRaycasts);
            card.OnBtnClick();
        }
        Frames(1);
        Assert.True(panel.canvasGroup.blocksRaycasts);
        // Continue and the finish event leave the planet explored, so Explore is hidden and Leave
        // shown.
        panel.OnBtnContinue();
        panel.OnEventAniFinishFinish();
        Assert.False(info.btnExplore.gameObject.activeSelf);
        Assert.True(info.btnLeave.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void FoundAliensApplyTheirFunctionsAndShowInTheListTheirDialogAndTheCatalogue()
    {
        Start();
        var cell = AlienCellPrefab();
        var all = Prefab<DlgAllAliens>();
        all.prefabCell = cell.gameObject;
        var list = Build<UIAlienList>();
        list.prefabAlienCell = cell.gameObject;
        list.prefabDlgAllAliens = all.gameObject;
        Frames(1);
        // With no aliens found, the list shows its empty label after a frame.
        Assert.True(list.textNoAliens.gameObject.activeSelf);

        // Alien 3 is found twice and alien 1 once, so AlienCount gives 3, counting copies.
        Game.alienSys.FindNewAlien(3, LogSource.PL);
        Game.alienSys.FindNewAlien(1, LogSource.PL);
        Game.alienSys.FindNewAlien(3, LogSource.PL);
        Assert.Equal(3, Game.alienSys.AlienCount());
        // alien 3: engine 1's cost x0.9 and every skill's CD x0.95, per copy; alien 1: engine 1 speed x1.2
        Assert.Equal(0.81, Game.ship.GetEngineByID(1).modifyCost, 5);
        Assert.Equal(0.9025, Game.goSkillRunner.GetSkillsByGroup(GOSkill.GOSkillGroup.ATVIVE_GROUP)[0].modifierCD, 5);
        Assert.Equal(1.2, Game.ship.GetEngineByID(1).modifyAlien, 5);
        Assert.False(list.textNoAliens.gameObject.activeSelf);
        var cells = list.transContent.GetComponentsInChildren<UIAlienCell>();
        // Cells come out ordered by alien ID, 1 then 3, though alien 3 was found first; the second
        // cell's x2 is alien 3's two copies.
        Assert.Equal(new[] { 1, 3 }, cells.Select(c => c.AlienID));
        Assert.Equal("x2", cells[1].textCount.text);
        Frames(1);
        // The new-alien badge appears a frame after the list fills, and it is gone once the
        // alien's dialog has been opened and IsNew is cleared.
        Assert.NotNull(cells[1].transform.Find("UIPrompt"));

        cells[1].OnBtnClick();
        Frames(2);
        var dlg = Shown<DlgAlienInfo>();
        Assert.Equal(AlienName(3), dlg.textName.text);
        Assert.Equal("x2", dlg.textCount.text);
        Assert.Contains("cost x0.9", dlg.textFuncDesc.text);
        Assert.False(Game.alienSys.dictAliens[3].IsNew);
        Assert.Null(cells[1].transform.Find("UIPrompt"));

        list.OnBtnAllAliens();
        Frames(1);
        var catalogue = Shown<DlgAllAliens>();
        // The catalogue lists every alien by star level: three one-star and two two-star aliens,
        // and alien 6 under three stars, shown with no count and its star image off since it was
        // never found.
        Assert.Equal(3, catalogue.transContentStar1.childCount);
        Assert.Equal(2, catalogue.transContentStar2.childCount);
        var alien6 = catalogue.transContentStar3.GetComponentInChildren<UIAlienCell>();
        Assert.Equal(6, alien6.AlienID);
        Assert.Equal("", alien6.textCount.text);
        Assert.False(alien6.imgStar.enabled);
        NoErrors();
    }

    [Fact]
    public void AlienFunctionsCountOncePerAlienAcrossFindsReturnsToEarthAndLoads()
    {
        Start();
        // The global coin rate is kept to show that the alien bonuses change only the ship's own
        // multipliers.
        double rate = Global.SHIP_SC_RATE;
        // alien 6: every skill's duration x1.1, coins x1.1 and offline speed x1.2, per copy
        Game.alienSys.FindNewAlien(6, LogSource.PL);
        Game.alienSys.FindNewAlien(6, LogSource.PL);
        // Two copies of alien 6 give 1.1 x 1.1 = 1.21 and 1.2 x 1.2 = 1.44, and 100 distance then
        // pays 100 x scRate x 1.21.
        Assert.Equal(1.21, Game.goSkillRunner.GetSkillsByGroup(GOSkill.GOSkillGroup.ATVIVE_GROUP)[0].modifierDuration, 5);
        Assert.Equal(1.21, Game.ship.modifySCMultiplier, 5);
        Assert.Equal(100 * Game.ship.scRate * 1.21, Game.ship.CalcMoneyByDistance(100), 5);
        Assert.Equal(1.44, Game.ship.modifyOfflineSpeed, 5);
        Assert.Equal(rate, Global.SHIP_SC_RATE);

        // Returning to Earth keeps the multipliers as they were, neither dropping them nor
        // applying them again.
        Game.ReturnEarth(0);
        Frames(1);
        Assert.Equal(1.21, Game.ship.modifySCMultiplier, 5);
        Assert.Equal(1.44, Game.ship.modifyOfflineSpeed, 5);
        Assert.Equal(rate, Global.SHIP_SC_RATE);

        // Pausing the engine and calling Start again starts over on the save. The two copies come
        // back with the same 1.21 and 1.44, so loading does not stack the bonuses on top of the
        // saved ones.
        Engine.Pause(true);
        Start();
        Assert.Equal(2, Game.alienSys.dictAliens[6].Count);
        Assert.Equal(1.21, Game.ship.modifySCMultiplier, 5);
        Assert.Equal(1.44, Game.ship.modifyOfflineSpeed, 5);
        Assert.Equal(rate, Global.SHIP_SC_RATE);
    }

    [Fact]
    public void TheAlienMarketSellsItsSlotsAndARandomOfferForHCAndShowsEachAlienBought()
    {
        Start();
        // Adding 200 minus the current HC leaves exactly 200 HC.
        Game.player.AddCurrency(Player.Currency.HC, 200 - Game.player.HC);
        var market = Prefab<DlgAlienMarket>();
        market.lootManager.prefabDlgLoot = LootPrefab();
        // Each of the three market slots gets star sprites so its alien cell can show its level.
        foreach (var slot in new[] { market.singleCell1, market.singleCell2, market.singleCell3 }) slot.alienCell.sprStars = AlienCellPrefab().sprStars;
        var list = Build<UIAlienList>();
        list.prefabAlienCell = AlienCellPrefab().gameObject;
        list.prefabDlgBuyAliens = market.gameObject;
        Frames(1);
        list.OnBtnBuyAliens();
        Frames(1);
        var dlg = Shown<DlgAlienMarket>();
        int slot1 = Game.alienMarketSys.alienID1;
        Assert.Equal(AlienName(slot1), dlg.singleCell1.textName.text);
        // The first slot costs 10 HC, so buying it leaves 190.
        Assert.Equal("10", dlg.textPrice1.text);

        dlg.OnBtnBuyLevel1();
        Assert.Equal(190, Game.player.HC);
        Assert.Equal(1, Game.alienSys.dictAliens[slot1].Count);
        Frames(1);
        Assert.Equal(AlienName(slot1), Shown<DlgLootInfo>().textName.text);
        // With the loot dialog still open, a second purchase takes no HC.
        dlg.OnBtnBuyLevel2();
        Assert.Equal(190, Game.player.HC);
        Shown<DlgLootInfo>().Close();
        Frames(1);
        Assert.Null(Shown<DlgLootInfo>());
        Assert.False(dlg.lootManager.LootIsShowing);
        // Slot 1 is compared with alienID1 read again after the purchase, not with the alien
        // bought.
        Assert.Equal(AlienName(Game.alienMarketSys.alienID1), dlg.singleCell1.textName.text);

        // The random offer costs 60, taking 190 down to 130, and gives three aliens, making four
        // with the first purchase.
        dlg.OnBtnBuyLevelRandom();
        Assert.Equal(130, Game.player.HC);
        Assert.Equal(4, Game.alienSys.AlienCount());
        var stars = new List<int>();
        Frames(1);
        // Each loot dialog is read and closed in turn until none is left; their stars come as 1, 2
        // and 3, and alien 6, the three-star one, has been found once.
        for (var shown = Shown<DlgLootInfo>(); shown != null; shown = Shown<DlgLootInfo>())
        {
            stars.Add(new[] { shown.goStar1, shown.goStar2, shown.goStar3 }.Count(s => s.activeSelf));
            shown.Close();
            Frames(2);
        }
        Assert.Equal(new[] { 1, 2, 3 }, stars);
        Assert.Equal(1, Game.alienSys.dictAliens[6].Count);
        NoErrors();
    }

    [Fact]
    public void ShortOfHCTheMarketOffersTheNearestPackAndItsTimerRefreshesOnTheGrid()
    {
        Start();
        // Leaves exactly 40 HC, short of the purchases below.
        Game.player.AddCurrency(Player.Currency.HC, 40 - Game.player.HC);
        var market = Prefab<DlgAlienMarket>();
        market.prefabHCNotEnough = Prefab<DlgNotEnoughDM>().gameObject;
        foreach (var slot in new[] { market.singleCell1, market.singleCell2, market.singleCell3 }) slot.alienCell.sprStars = AlienCellPrefab().sprStars;
        // The deadline passed 9 hours ago: with a 4-hour period the next refresh is 3 hours away.
        Game.alienMarketSys.nextAutoRefreshTime = DateTime.Now.AddHours(-9).ToBinary();
        var dlg = (DlgAlienMarket)BrideRia.UI.ShowDialog(market.gameObject);
        Frames(1);
        // The new deadline lies within five seconds before three hours from now, so the timer
        // reads 02:59 and some seconds.
        Assert.InRange(DateTime.FromBinary(Game.alienMarketSys.nextAutoRefreshTime), DateTime.Now.AddHours(3).AddSeconds(-5), DateTime.Now.AddHours(3));
        Assert.StartsWith("02:59:", dlg.textDuration.text);

        // Level 3 costs more than 40 HC, so nothing is paid or found, and the not-enough dialog
        // names the 60-diamond pack.
        dlg.OnBtnBuyLevel3();
        Assert.Equal(40, Game.player.HC);
        Assert.Equal(0, Game.alienSys.AlienCount());
        Frames(1);
        Assert.Equal("60 Diamonds", Shown<DlgNotEnoughDM>().textName.text);

        var pack = Build<UIAlienMarketCell>();
        Frames(1);
        Assert.Equal("60", pack.textCost.text);
        Game.UI.prefabTips = Prefab<Dialog>().gameObject;
        // At 40 HC the 60-HC pack refuses with a tips dialog; after 20 more HC it takes all 60 and
        // gives three aliens with a loot dialog.
        pack.OnBtnBuy();
        Assert.Equal(40, Game.player.HC);
        Assert.Equal("Not enough diamonds.", Shown<Dialog>().textContent.text);
        Game.player.AddCurrency(Player.Currency.HC, 20);
        pack.lootManager.prefabDlgLoot = LootPrefab();
        pack.OnBtnBuy();
        Assert.Equal(0, Game.player.HC);
        Assert.Equal(3, Game.alienSys.AlienCount());
        Assert.NotNull(Shown<DlgLootInfo>());
        NoErrors();
    }

    [Fact]
    public void AnAchievementStepPaysItsHCOnceItsCounterReachesTheValueAndTheButtonShowsTheBadge()
    {
        Start();
        CurrencyDisplayInScene();
        var achievements = Prefab<DlgAchievement>();
        achievements.prefabCell = Prefab<AchievementCell>().gameObject;
        var button = Build<AchievementButton>();
        button.prefabDlg = achievements.gameObject;
        // Fifty frames pass before each badge check on the button.
        Frames(50);
        Assert.Null(button.transform.Find("UIPrompt"));

        // Finding one alien makes the first step of Collector, the third achievement in the
        // dialog's list, collectable.
        Game.alienSys.FindNewAlien(1, LogSource.PL);
        Frames(50);
        Assert.NotNull(button.transform.Find("UIPrompt"));
        button.GetComponent<Button>().onClick.Invoke();
        Frames(1);
        var cell = Shown<DlgAchievement>().transContent.GetComponentsInChildren<AchievementCell>()[2];
        Assert.Equal("Collector", cell.textName.text);
        Assert.True(cell.btnCollect.interactable);
        double hc = Game.player.HC;

        // Collecting pays 1 HC and moves to the next step: award 2, progress 1/3, one star lit,
        // and the button off until the counter reaches 3. A second press pays nothing.
        cell.OnBtnCollect();
        Assert.Equal(hc + 1, Game.player.HC);
        Assert.Equal(1, Game.achievementSys.achievements[2].collectCount);
        Assert.Equal("2", cell.textAward.text);
        Assert.Contains("1/3", cell.textProgress.text);
        Assert.True(cell.imgStar1.enabled && !cell.imgStar2.enabled);
        Assert.False(cell.btnCollect.interactable);
        cell.OnBtnCollect();
        Assert.Equal(hc + 1, Game.player.HC);
        Frames(50);
        Assert.Null(button.transform.Find("UIPrompt"));
        NoErrors();
    }

    [Fact]
    public void AnAchievementGoesThroughItsStepsAndEndsComplete()
    {
        Start();
        var achievement = Game.achievementSys.achievements[3];
        Assert.Equal(SDAchievement.Type.PlanetCount, achievement.model.type);
        double hc = Game.player.HC;
        // Exploring every planet fills the planet-count counter, so each step can be collected in
        // turn.
        foreach (var planet in Game.planetDataManager.objects) Game.planetSys.ExplorePlanet(planet);
        while (achievement.CanCollect()) Game.achievementSys.CollectAward(achievement);
        // The steps pay 1, 2, 3, 5 and 10 HC, 21 in all. Once all are collected the award is 0,
        // the description is the model's own, and a further collect pays nothing.
        Assert.Equal(hc + 1 + 2 + 3 + 5 + 10, Game.player.HC);
        Assert.True(achievement.HaveCollectAll);
        Assert.Equal(0, achievement.CurAward());
        Assert.Equal(achievement.model.Desc, achievement.Desc);
        Game.achievementSys.CollectAward(achievement);
        Assert.Equal(hc + 21, Game.player.HC);
    }

    [Fact]
    public void TheDailyRewardPaysTheDaysHCOrAliensThenWaitsTheInterval()
    {
        Start();
        CurrencyDisplayInScene();
        var daily = Prefab<DlgDailyReward>();
        daily.prefabCell = Prefab<DailyRewardCell>().gameObject;
        daily.lootManager.prefabDlgLoot = LootPrefab();
        var button = Build<DailyRewardButton>();
        button.prefabDlgDailyReward = daily.gameObject;
        button.OnBtnClick();
        Frames(1);
        var dlg = Shown<DlgDailyReward>();
        Assert.Equal("Day 1", dlg.textDay.text);
        Assert.Equal("Diamonds x10", dlg.textReward.text);
        Assert.True(dlg.btnGetReward.interactable);
        double hc = Game.player.HC;

        // Day 1 pays 10 diamonds; the dialog then moves to Day 2, one alien, and disables
        // collecting until the interval passes.
        dlg.OnBtnGetReward();
        Assert.Equal(hc + 10, Game.player.HC);
        Assert.Equal("Day 2", dlg.textDay.text);
        Assert.Equal("Alien x1", dlg.textReward.text);
        Assert.False(dlg.btnGetReward.interactable);
        var cells = dlg.transContent.GetComponentsInChildren<DailyRewardCell>();
        Assert.True(cells[0].imgHaveCollect.enabled && cells[1].imgNextReward.enabled);
        // A second press inside the interval pays nothing and shows the time to the next reward.
        dlg.OnBtnGetReward();
        Frames(1);
        Assert.Equal(hc + 10, Game.player.HC);
        Assert.True(dlg.textNextReward.gameObject.activeSelf);

        // The interval passes.
        Game.dailyRewardSys.dateLastCollectReward = DateTime.Now.AddHours(-Global.DAILY_AWARDS_INTERVAL).AddSeconds(-1).ToBinary();
        Frames(1);
        Assert.True(dlg.btnGetReward.interactable);
        // Day 2 gives one alien, shown in a loot dialog, and the streak count becomes 2.
        dlg.OnBtnGetReward();
        Assert.Equal(1, Game.alienSys.AlienCount());
        Frames(1);
        Assert.Equal(Game.alienSys.dictAliens.Values.Single().model.Name, Shown<DlgLootInfo>().textName.text);
        Assert.Equal(2, Game.dailyRewardSys.daysContinuous);
        NoErrors();
    }

    [Fact]
    public void DailyRewardDaysWrapAfterTheLastAndOnlyTheNextDayCanBeCollected()
    {
        Start();
        var days = Game.dailyRewardDataManager.objects;
        // At the start the second day cannot be collected.
        Assert.False(Game.dailyRewardSys.CanCollect(days[1]));
        for (int i = 0; i < days.Count; i++)
        {
            // Each pass moves the last collection one hour further back than the interval and
            // collects day i+1; a second collect at once gives null.
            Game.dailyRewardSys.dateLastCollectReward = DateTime.Now.AddHours(-Global.DAILY_AWARDS_INTERVAL - 1).ToBinary();
            Assert.Equal(i + 1, Game.dailyRewardSys.CollectTodayReward().day);
            Assert.Null(Game.dailyRewardSys.CollectTodayReward());
            if (i == 0) Assert.True(Game.dailyRewardSys.IsToday(days[0]));
        }
        // After the last day the streak resets to 0 and the next reward is day 1 again.
        Assert.Equal(0, Game.dailyRewardSys.daysContinuous);
        Assert.Equal(1, Game.dailyRewardSys.NextDailyReward.day);
    }

    [Fact]
    public void TapsCountedAsTheTouchHandlerDoesAdvanceTheTaskWhichTheButtonShowsAndItsDialogPaysAndMovesOn()
    {
        Start();
        CurrencyDisplayInScene();
        Game.ship.Launch(); Game.ship.LaunchComplete();
        var button = Build<ButtonTask>();
        Frames(1);
        Assert.Equal(SDTask.Class.TaskTap, Game.taskSys.currentTask.objClass);
        // Five taps of the ten the first task needs fill half of the button's progress image, 5 /
        // 10 = 0.5; the mask turns on only once all ten are counted.
        for (int i = 0; i < 5; i++) Game.statistic.TapScreen();
        Frames(10);
        Assert.Equal(0.5f, button.imgProgress.fillAmount);
        Assert.False(button.imgMask.enabled);

        var task = (DlgTaskProgress)BrideRia.UI.ShowDialog(Prefab<DlgTaskProgress>().gameObject);
        Frames(1);
        Assert.Equal("Tap the screen 10 times", task.textDesc.text);
        Assert.Equal("Done 5/10", task.textProgress.text);
        Assert.False(task.btnCollect.interactable);
        for (int i = 0; i < 5; i++) Game.statistic.TapScreen();
        Frames(10);
        Assert.True(button.imgMask.enabled);
        double sc = Game.player.SC;

        // Collecting pays 50 SC and moves to task 2, whose progress starts at 0/1.
        task.OnBtnCollect();
        Assert.Equal(sc + 50, Game.player.SC, 0);
        Assert.Equal(2, Game.taskSys.currentTask.id);
        Assert.Equal("Done 0/1", task.textProgress.text);
        Assert.False(task.btnCollect.interactable);
        NoErrors();
    }

    [Fact]
    public void ATaskCountsOnlyItsOwnKindLevelTasksReadTheGameAndTheListEnds()
    {
        Start();
        // Taps on a falling stone or a black hole do not count toward the tap task.
        Game.statistic.TapFallingStone();
        Game.statistic.TapBlackHole();
        Assert.Equal("0/10", Game.taskSys.CurrentTaskProgressToString());

        // Task 4 is set directly; it becomes collectable only after the ship reaches planet 3, and
        // it pays 5 HC.
        Game.taskSys.currentTask = Game.tasksDataManager.GetTaskByID(4);
        Assert.False(Game.taskSys.CanCollectCurrentTask());
        Game.ship.DebugGoPlanet(3);
        Assert.True(Game.taskSys.CanCollectCurrentTask());
        double hc = Game.player.HC;
        Game.taskSys.CollectCurrentTaskReward();
        Assert.Equal(hc + 5, Game.player.HC);
        // Of a screen tap and a stone tap, only one counts toward the task that follows task 4.
        Game.statistic.TapScreen();
        Game.statistic.TapFallingStone();
        Assert.Equal(1, Game.taskSys.CurrentTaskProgress());

        // Task 8 is collected after research 1 is set to level 1; that ends the list, and
        // collecting again pays nothing.
        Game.taskSys.currentTask = Game.tasksDataManager.GetTaskByID(8);
        Game.researchSys.GetResearchByID(1).level = 1;
        Game.taskSys.CollectCurrentTaskReward();
        Assert.False(Game.taskSys.HaveTasks);
        hc = Game.player.HC;
        Game.taskSys.CollectCurrentTaskReward();
        Assert.Equal(hc, Game.player.HC);
    }
}
