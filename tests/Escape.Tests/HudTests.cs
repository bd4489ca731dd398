/*
 * Runs the game's HUD through xUnit facts on a booted game. The areas covered are tutorial tips
 * and hints, flying currency and the HC counter, menu tabs and the progress bar, new badges,
 * notifications, rolling text and the Util formatters. Play boots a game, loads PlayScene, adds a
 * camera and a canvas, and wires prefabs into the tutorial creator, prompt manager and currency
 * display. It keeps the built display and scene in fields that the other helpers read, so Launch,
 * Menu and the facts that use them need Play to have run first in the same fact. Most facts mix
 * direct calls with Frames steps, then assert on player fields, texts and animator states.
 */
using System.Linq;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Game = Escape.Game;
using Object = UnityEngine.Object;

public class HudTests : GameTest
{
    /// <summary>
    /// Set by Play. Launch, Menu and several facts reach the ship, the launch and the uiController
    /// through it.
    /// </summary>
    PlayScene scene;
    /// <summary>
    /// Set by Play with its flying SC and HC prefabs; the currency facts read its HC counter and
    /// its uiHC panel.
    /// </summary>
    CurrencyDisplay display;


    /// <summary>A new game with a name, in the play scene, with the tutorial's dialog, arrow and finger prefabs and the HUD the scene holds.</summary>
    void Play(string name = "pilot")
    {
        Boot();
        // The name is set before the scene loads; the launch-hint fact passes an empty name and
        // expects no tutorial dialog to appear without one.
        Game.player.Name = name;
        SceneManager.LoadScene("PlayScene");
        // Unity finishes LoadScene on the next frame, so objects are only created after this step
        // and land in the loaded scene rather than in one being unloaded.
        Frames(1);
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("Canvas", typeof(Canvas));
        var tut = Game.tutCreater;
        var tip = Prefab<DlgTutorial>();
        // The facts expect the continue text still off one frame after the tip shows and on within
        // the next 50 frames.
        tip.delayCanTouchClose = 1;
        tut.prefabDlgTutorial = tip.gameObject;
        tut.prefabTutTapAsteroid = Prefab<TutTapStone>().gameObject;
        tut.prefabTutTapBlackHole = Prefab<TutTapBlackhole>().gameObject;
        tut.prefabTutArrow = Prefab<TutArrow>().gameObject;
        tut.prefabTutFinger = Prefab<Animator>().gameObject;
        var prompts = Game.promptManager;
        // One UIPrompt prefab fills all three prompt slots, so the badge facts can look for the
        // same UIPrompt child whichever slot a badge came from.
        prompts.prefabNewTabBar = prompts.prefabNewCell = prompts.promptPrefab = Prefab<UIPrompt>().gameObject;
        display = Build<CurrencyDisplay>();
        display.prefabFlyingSC = Prefab<FlyingCurrency>().gameObject;
        display.prefabFlyingHC = Prefab<FlyingCurrency>().gameObject;
        Build<SpaceObjectManager>();
        // Built last, after the currency display and the space object manager.
        scene = Build<PlayScene>(null, 4);
        scene.ship.speedLabel.AddComponent<Text>();
    }

    /// <summary>A prefab asset: the component with its fields, inactive, and for a dialog the Content and Mask children it needs.</summary>
    static new T Prefab<T>() where T : Component
    {
        var c = GameTest.Prefab<T>();
        // Hints in these facts close through TapMask or Close, so closing on an outside touch is
        // turned off on every Dialog prefab. The cast goes through object because C# does not
        // convert a type parameter straight to a class derived from its constraint.
        if (c is Dialog) ((Dialog)(object)c).touchOutsideClose = false;
        return c;
    }

    /// <summary>
    /// SingleOrDefault gives null when none exists and throws when more than one does, so each use
    /// also checks that at most one such object is alive.
    /// </summary>
    static T Shown<T>() where T : Object { return Object.FindObjectsOfType<T>().SingleOrDefault(); }

    void Launch()
    {
        // A finger down, then the launch animation's completion event called by hand instead of
        // waited for. The launch-hint fact shows that with an empty name the same finger down
        // leaves the ship in Setup.
        LeanTouch.RaiseFingerDown(new LeanFinger());
        scene.shipLaunch.OnAniAfterLaunchComplete();
    }

    /// <summary>
    /// Invokes the onClick listeners of the button on the dialog's Mask child, which is how a tap
    /// on the dimmed area is simulated.
    /// </summary>
    static void TapMask(Dialog dlg) { dlg.transform.Find("Mask").GetComponent<Button>().onClick.Invoke(); }

    [Fact]
    public void TutorialShowsEachStepsTipAndTheFirstActionsCompleteTheStepsIntoTheSave()
    {
        Play();
        Frames(1);
        var dlg = Shown<DlgTutorial>();
        // One frame after Play the first tip is the launch one, and the tips step in the player is
        // already expected at 2.
        Assert.Equal(L10N.T("TUT_LAUNCH"), dlg.textTips.text);
        Assert.Equal(TutStep.TUT_LAUNCH, DlgTutorial.Step);
        Assert.Equal(2, Game.player.tutTipsStep);
        Frames(1);
        Assert.False(dlg.textTapContinue.enabled);

        // TapMask only sets the animator's exit flag, so Close is called by hand to finish the
        // closing the animation would end in.
        Frames(50);
        Assert.True(dlg.textTapContinue.enabled);
        TapMask(dlg);
        Assert.True(dlg.animator.GetBool("exit"));
        dlg.Close();
        // Closing the launch tip leaves the static Step at TUT_FINISH until the next step's tip
        // shows.
        Assert.Equal(TutStep.TUT_FINISH, DlgTutorial.Step);
        Frames(1);

        Launch();
        // The launch alone moves the player's step to TUT_TAPTAP.
        Assert.Equal((int)TutStep.TUT_TAPTAP, Game.player.tutStep);
        Frames(2);
        dlg = Shown<DlgTutorial>();
        Assert.Equal(L10N.T("TUT_TAPTAP"), dlg.textTips.text);
        // The finger hint is expected only after the taptap tip closes, never while the tip shows.
        Assert.Null(scene.uiController.transform.Find("TutFinger"));
        dlg.Close();
        Frames(1);
        Assert.NotNull(scene.uiController.transform.Find("TutFinger"));

        // Eleven more finger downs are expected to complete the taptap step, and two frames later
        // the finger hint is gone.
        for (int i = 0; i < 11; i++) LeanTouch.RaiseFingerDown(new LeanFinger());
        Assert.Equal((int)TutStep.TUT_FIRST_UPGRADE, Game.player.tutStep);
        Frames(2);
        Assert.Null(scene.uiController.transform.Find("TutFinger"));

        // Pausing and booting again reloads the game, and both steps are expected back unchanged,
        // so completing a step also reaches the save.
        Engine.Pause(true);
        Boot();
        Assert.Equal((int)TutStep.TUT_FIRST_UPGRADE, Game.player.tutStep);
        Assert.Equal(3, Game.player.tutTipsStep);
    }

    [Fact]
    public void FirstStoneAndBlackHoleShowTheirTapHintsInSlowMotionAndClosingCompletesTheirSteps()
    {
        Play();
        // Skips ahead by setting both the step and the tips step to the first-asteroid step.
        Game.player.tutStep = Game.player.tutTipsStep = (int)TutStep.TUT_FIRST_ASTEROID;
        Launch();
        // A flying-number space object is built after launch; two frames later the stone hint is
        // expected, with the tips step moved on to 6.
        Build<GOSpaceObjectFlyNumber>();
        Frames(2);
        var stone = Shown<TutTapStone>();
        Assert.Equal(6, Game.player.tutTipsStep);
        stone.OnAniEventOpened();
        // The opened event slows time to 0.1. The continue text is still off after 100 frames and
        // on after 40 more, and the tap restores a time scale of 1.
        Assert.Equal(0.1f, Time.timeScale);
        Frames(100);
        Assert.False(stone.textTapContinue.enabled);
        Frames(40);
        Assert.True(stone.textTapContinue.enabled);
        TapMask(stone);
        Assert.Equal(1f, Time.timeScale);
        // The step moves on to the black hole only through the closed animation event, which is
        // raised by hand here.
        stone.OnAniEventClosed();
        Assert.Equal((int)TutStep.TUT_FIRST_BLACKHOLE, Game.player.tutStep);

        Build<GOSpaceObjectBlackHole>();
        // The black hole hint is expected absent after 130 frames and present after 140.
        Frames(130);
        Assert.Null(Shown<TutTapBlackhole>());
        Frames(10);
        var hole = Shown<TutTapBlackhole>();
        hole.OnAniEventOpened();
        Frames(50);
        TapMask(hole);
        hole.OnAniEventClosed();
        Assert.Equal((int)TutStep.TUT_FIRST_BUILDING, Game.player.tutStep);
        Assert.Equal(7, Game.player.tutTipsStep);
    }

    [Fact]
    public void LaunchHintWaitsForANameOnlyTheCurrentStepCompletesAndAHintClosedOtherwiseStillCompletesItsStep()
    {
        // An empty name: after five frames no tutorial dialog shows, and a finger down leaves the
        // ship in Setup.
        Play("");
        Frames(5);
        Assert.Null(Shown<DlgTutorial>());
        LeanTouch.RaiseFingerDown(new LeanFinger());
        Assert.Equal(Ship.State.Setup, Game.ship.status);
        // Completing a step other than the current one leaves tutStep at TUT_LAUNCH.
        Game.tutCreater.CompleteTutStep(TutStep.TUT_TAPTAP);
        Assert.Equal((int)TutStep.TUT_LAUNCH, Game.player.tutStep);

        Game.player.Name = "pilot";
        // Once a name is set, the launch interval is armed again; the tip is expected absent after
        // 30 frames and present by 33.
        Game.tutCreater.SetupLaunchInterval();
        Frames(30);
        Assert.Null(Shown<DlgTutorial>());
        Frames(3);
        Assert.NotNull(Shown<DlgTutorial>());

        Game.player.tutStep = Game.player.tutTipsStep = (int)TutStep.TUT_FIRST_ASTEROID;
        Launch();
        Build<GOSpaceObjectFlyNumber>();
        Frames(2);
        // Close is called without the tap path, and the stone step still completes.
        Shown<TutTapStone>().Close();
        Frames(2);
        Assert.Equal((int)TutStep.TUT_FIRST_BLACKHOLE, Game.player.tutStep);

        Game.player.tutStep = (int)TutStep.TUT_FIRST_PRESTIGE;
        // Completing the current step TUT_FIRST_PRESTIGE is expected to leave tutStep unchanged.
        Game.tutCreater.CompleteTutStep(TutStep.TUT_FIRST_PRESTIGE);
        Assert.Equal((int)TutStep.TUT_FIRST_PRESTIGE, Game.player.tutStep);
    }

    /// <summary>
    /// Checks only animator layer 0; IsName matches the current state's name.
    /// </summary>
    static bool Playing(BrideRia.MonoBehaviour c, string state) { return c.animator.GetCurrentAnimatorStateInfo(0).IsName(state); }

    static FlyingCurrency[] Coins() { return Object.FindObjectsOfType<FlyingCurrency>(); }

    [Fact]
    public void CollectedHcFliesToTheSlidingHcCounterAndTheCurrencyTextsFollowTheBalances()
    {
        Play();
        // One TextCurrency each for SC, HC and Science in that order, so texts[1] is the HC text.
        var texts = new[] { Player.Currency.SC, Player.Currency.HC, Player.Currency.Science }
            .Select(c => { var t = Build<TextCurrency>(); t.currency = c; return t.GetComponent<Text>(); }).ToArray();
        // The amount is set before ShowDialog, and one frame later the alert shows +50.
        AlertAddCurrency.SetParameter(Player.Currency.HC, 50);
        var alert = (AlertAddCurrency)UI.ShowDialog(Prefab<AlertAddCurrency>().gameObject);
        Frames(1);
        double hc = Game.player.HC;
        Assert.Equal("+50", alert.textAmount.text);
        Assert.Equal(Util.FormatMoney(hc), texts[1].text);

        // Collecting adds the 50 HC to the balance at once, while the HUD counter keeps the old
        // balance and 20 coins fly.
        alert.OnBtnCollect();
        Assert.Equal(hc + 50, Game.player.HC);
        var counter = display.textHC.GetComponent<Text>();
        Assert.Equal(Util.FormatMoney(hc), counter.text);
        Assert.Equal(20, Coins().Length);
        // The HC panel starts sliding in, and its in-animation event is raised by hand.
        Assert.True(Playing(display.uiHC, "MoveIn"));
        display.uiHC.OnAniEventIn();
        Game.player.AddCurrency(Player.Currency.SC, 1500);
        Game.player.AddCurrency(Player.Currency.Science, 7);
        Frames(1);
        // 1500 SC formats as 1.50K; each text follows its balance one frame after the change.
        Assert.Equal(new[] { "1.50K", Util.FormatMoney(hc + 50), "7" }, texts.Select(t => t.text));

        // After 120 frames every coin has landed and the counter shows the full balance.
        Frames(120);
        Assert.Empty(Coins());
        Assert.Equal(Util.FormatMoney(hc + 50), counter.text);
        // SetHCDelta(10) shows the balance less 10, that is hc + 40. The panel slides out 20
        // frames later, and 40 frames after that the text is back at hc + 50.
        display.uiHC.SetHCDelta(10);
        Assert.Equal(Util.FormatMoney(hc + 40), display.uiHC.textHC.text);
        Frames(20);
        Assert.True(Playing(display.uiHC, "MoveOut"));
        Frames(40);
        Assert.Equal(Util.FormatMoney(hc + 50), display.uiHC.textHC.text);
    }

    [Fact]
    public void ScCoinsFlyOnlyInFlightAnOddAmountEndsExactAndTheHcCounterStaysWhileAnyCallerWantsIt()
    {
        Play();
        var counter = display.textHC.GetComponent<Text>();
        // Before launch an SC call makes no coins.
        CurrencyDisplay.ShowFlyingCurrency(Player.Currency.SC, 10, Vector3.zero);
        Assert.Empty(Coins());
        Frames(1);
        Launch();
        // With the fifth argument 5, five SC coins fly, and SC does not slide the HC panel in.
        CurrencyDisplay.ShowFlyingCurrency(Player.Currency.SC, 10, Vector3.zero, 5);
        Assert.Equal(5, Coins().Length);
        Assert.False(Playing(display.uiHC, "MoveIn"));

        Game.player.AddCurrency(Player.Currency.HC, 3.5);
        // 3.5 HC adds four coins to the five. The counter lags by 3.5 and after 120 frames reaches
        // the exact balance, fraction included.
        CurrencyDisplay.ShowFlyingCurrency(Player.Currency.HC, 3.5, Vector3.zero);
        Assert.Equal(9, Coins().Length);
        Assert.Equal(Util.FormatMoney(Game.player.HC - 3.5), counter.text);
        Frames(120);
        Assert.Equal(Util.FormatMoney(Game.player.HC), counter.text);

        // Show and Hide are counted: one Show and one Hide keep the panel in, and a second Hide
        // slides it out.
        CurrencyDisplay.Show(Player.Currency.HC);
        CurrencyDisplay.Hide();
        Assert.True(Playing(display.uiHC, "MoveIn"));
        CurrencyDisplay.Hide();
        Assert.True(Playing(display.uiHC, "MoveOut"));
        display.uiHC.OnAniEventOut();
        // Two Shows followed by Hide(true) still slide the panel out.
        CurrencyDisplay.Show(Player.Currency.HC);
        CurrencyDisplay.Show(Player.Currency.HC);
        CurrencyDisplay.Hide(true);
        Assert.True(Playing(display.uiHC, "MoveOut"));
    }

    /// <summary>The menu of the scene's HUD, with its toggles and progress bar wired as the scene wires them.</summary>
    SystemNavigation Menu()
    {
        var nav = scene.uiController.sysNav;
        // Each listener calls the tab's handler before the navigation's. Toggle and Scrollbar
        // raise onValueChanged inside the isOn or value assignment, so the facts can assert right
        // after setting one. foreach gives each lambda its own t.
        foreach (var t in Tabs(nav.menuBar))
            t.toggle.onValueChanged.AddListener(v => { t.OnTglValueChanged(); nav.OnTglValueChanged(); });
        var progress = scene.uiController.shipProgress;
        progress.sbProgress.onValueChanged.AddListener(v => progress.OnScrollbarValueChanged());
        return nav;
    }

    /// <summary>
    /// Order matters: the tab fact compares activeSelf against a six-value array in this order.
    /// </summary>
    static UIMenuToggle[] Tabs(UIMenuBar bar) { return new[] { bar.menuTglSkill, bar.menuTglEngine, bar.menuTglResearch, bar.menuTglBuilding, bar.menuTglAlien, bar.menuTglShop }; }

    [Fact]
    public void TabsOpenAsTheTutorialGoesAndTappingOneShowsItsListAndShortensTheProgressBar()
    {
        Play();
        var nav = Menu();
        var bar = nav.menuBar;
        var tabs = Tabs(bar);
        // A fresh material lets the highlight be checked by reference with Assert.Same.
        bar.menuTglEngine.matHighLight = new Material(null);
        Frames(1);
        Launch();
        Frames(1);
        // Right after launch all six tabs are hidden.
        Assert.All(tabs, t => Assert.False(t.gameObject.activeSelf));

        // Tips step 5 shows the first two tabs, skill and engine. The engine icon takes the
        // highlight material and a non-white color, and both reset within 60 frames.
        Game.player.tutTipsStep = 5;
        Frames(1);
        Assert.Equal(new[] { true, true, false, false, false, false }, tabs.Select(t => t.gameObject.activeSelf));
        Assert.Same(bar.menuTglEngine.matHighLight, bar.menuTglEngine.imgIcon.material);
        Assert.NotEqual(Color.white, bar.menuTglEngine.imgIcon.color);
        Frames(60);
        Assert.Null(bar.menuTglEngine.imgIcon.material);
        Assert.Equal(Color.white, bar.menuTglEngine.imgIcon.color);

        // Opening the engine tab shows the engine list and the upgrade adjuster. It slides the
        // navigation in and shortens the progress bar.
        bar.menuTglEngine.toggle.isOn = true;
        Assert.Equal(UIMenuBar.State.Engine, bar.curState);
        Assert.True(nav.engineList.gameObject.activeSelf && nav.upgradeAdjuster.gameObject.activeSelf);
        Assert.False(nav.skillList.gameObject.activeSelf);
        Assert.True(Playing(nav, "MoveIn"));
        Assert.True(Playing(scene.uiController.shipProgress, "LongToShort"));

        // Skill is turned on before engine is turned off; curState ends at Skill and only the
        // skill list shows.
        bar.menuTglSkill.toggle.isOn = true;
        bar.menuTglEngine.toggle.isOn = false;
        Assert.Equal(UIMenuBar.State.Skill, bar.curState);
        Assert.True(nav.skillList.gameObject.activeSelf);
        Assert.False(nav.engineList.gameObject.activeSelf);

        // Closing the list clears the state, slides the navigation out and lengthens the progress
        // bar again.
        nav.OnBtnCloseList();
        Assert.Equal(UIMenuBar.State.None, bar.curState);
        Assert.True(Playing(nav, "MoveOut"));
        Assert.True(Playing(scene.uiController.shipProgress, "ShortToLong"));
    }

    [Fact]
    public void HudShowsDistanceSpeedAndProgressAndMovesAsideForAPlanetVisit()
    {
        Play();
        Menu();
        var ui = scene.uiController;
        var progress = ui.shipProgress;
        var planet = Build<GOPlanet>();
        Frames(1);
        Launch();
        Assert.True(Playing(ui, "MoveIn"));
        // 45 frames after launch the expected distance is 100m, the progress is 0.1 to three
        // decimals and the target id is 1. The percent text uses the P format of that same value.
        Frames(45);
        Assert.Equal("100m", ui.hud.textDistance.text);
        Assert.Equal(Util.FormatSpeed(Game.ship.CurrentSpeed), ui.hud.textSpeed.text);
        Assert.Equal(0.1f, progress.sbProgress.value, 3);
        Assert.Equal(progress.sbProgress.value, progress.imgForeground.fillAmount);
        Assert.Equal("1", progress.textTargetID.text);
        Assert.Equal(string.Format("{0:P}", progress.sbProgress.value), progress.textProgress.text);
        Assert.True(progress.gameObject.activeSelf && !ui.goTextNoMorePlanet.activeSelf);

        Frames(10, 1f);
        // Entering a planet slides the HUD out and sets enteringPlanet. Meanwhile the engine tab
        // still shows its list but does not slide the navigation in.
        planet.OnEventAniEnterStart();
        Assert.True(Playing(ui, "MoveOut") && ui.sysNav.enteringPlanet);
        Assert.True(ui.planetInfo.gameObject.activeSelf && Playing(ui.planetInfo, "NormalHide"));
        ui.sysNav.menuBar.menuTglEngine.toggle.isOn = true;
        Assert.True(ui.sysNav.engineList.gameObject.activeSelf);
        Assert.False(Playing(ui.sysNav, "MoveIn"));
        ui.sysNav.menuBar.menuTglEngine.toggle.isOn = false;
        // The planet info slides in when the enter animation ends and out on Leave. When the leave
        // animation ends, the HUD is back and the planet info is hidden.
        planet.OnEventAniEnterFinish();
        Assert.True(Playing(ui.planetInfo, "MoveIn"));
        ui.planetInfo.OnBtnLeave();
        Assert.True(Playing(ui.planetInfo, "MoveOut"));
        planet.OnEventAniLeaveFinish();
        Assert.True(Playing(ui, "MoveIn"));
        Assert.False(ui.planetInfo.gameObject.activeSelf || ui.sysNav.enteringPlanet);
        Frames(1);
        // After the visit the next target id is 2.
        Assert.Equal("2", progress.textTargetID.text);
    }

    [Fact]
    public void UtilPicksTheUnitOfUnitsCsvAndTheDecimalsAndTimeFormatsByTheirSize()
    {
        Boot();
        // 999 stays bare, while 1500 and 2e6 get two decimals and 150000 gets one, so the decimals
        // shrink as the scaled number grows.
        Assert.Equal(new[] { "999", "1.50K", "150.0K", "2.00M" }, new[] { 999, 1500, 150000, 2e6 }.Select(Util.FormatMoney));
        Assert.Equal("2.50K", Util.FormatAmount(2500));
        Assert.Equal(new[] { "20m", "2.50km", "5.00Gm" }, new[] { 20, 2500, 5e9 }.Select(Util.FormatDistance));
        Assert.Equal(new[] { "20m/s", "2.50km/s" }, new[] { 20.0, 2500 }.Select(Util.FormatSpeed));
        // 71999.7 s shows 19:59:59, so the fraction is dropped rather than rounded up. 90000 s is
        // 25 hours, shown as 01d01h, while the award format shows 90061 s as 1d 1h. A zero percent
        // shows as a bare %.
        Assert.Equal(new[] { "59s", "02:05", "01:02:05", "19:59:59", "01d01h" }, new[] { 59.0, 125, 3725, 71999.7, 90000 }.Select(Util.FormatTime));
        Assert.Equal(new[] { "01:02:05", "19:59:59", "1d 1h" }, new[] { 3725.0, 71999.7, 90061 }.Select(Util.FormatLBAwardTime));
        Assert.Equal(new[] { "25%", "%" }, new[] { 0.25, 0 }.Select(Util.FormatToPercent));
    }

    /// <summary>
    /// Closes every tutorial dialog that is open.
    /// </summary>
    static void CloseTips() { foreach (var d in Object.FindObjectsOfType<DlgTutorial>()) d.Close(); }

    [Fact]
    public void ATabThatCanUnlockGetsANewBadgeAndTheTutorialsArrowUntilItIsTappedOrCannot()
    {
        Play();
        Menu();
        var engine = scene.uiController.sysNav.menuBar.menuTglEngine.transform;
        Frames(1);
        Launch();
        CloseTips();
        // With the first-engine step and no SC there is no badge; 60 SC make one appear a frame
        // later.
        Game.player.tutStep = Game.player.tutTipsStep = (int)TutStep.TUT_FIRST_ENGINE;
        Frames(1);
        Assert.Null(engine.Find("UIPrompt"));
        Game.player.AddCurrency(Player.Currency.SC, 60);
        Frames(1);
        Assert.NotNull(engine.Find("UIPrompt"));
        Assert.Equal(L10N.T("TUT_FIRST_ENGINE"), Shown<DlgTutorial>().textTips.text);
        // While that tip shows, the engine tab stays hidden and has no arrow.
        Assert.False(engine.gameObject.activeSelf);
        Assert.Null(engine.Find("TutArrow"));

        CloseTips();
        // Once the tip is closed, the tab shows with an arrow playing Down and still exactly one
        // badge.
        Frames(2);
        Assert.True(engine.gameObject.activeSelf);
        Assert.True(Playing(engine.Find("TutArrow").GetComponent<TutArrow>(), "Down"));
        Assert.Equal(1, engine.Cast<Transform>().Count(c => c.name == "UIPrompt"));
        // Tapping the tab removes the arrow, and spending all SC removes the badge.
        engine.GetComponent<UIMenuToggle>().toggle.isOn = true;
        Frames(1);
        Assert.Null(engine.Find("TutArrow"));
        Game.player.Cost(Player.Currency.SC, Game.player.SC);
        Frames(1);
        Assert.Null(engine.Find("UIPrompt"));
    }

    [Fact]
    public void PromptsGoOneAParentAtTheirCornerAndRemovingANeverMarkedParentDoesNothing()
    {
        Play();
        var prompts = Game.promptManager;
        var cell = new GameObject("cell").transform;
        var button = new GameObject("button").transform;
        // Two calls on the same cell still leave one child, since a parent gets at most one
        // prompt. A cell prompt is anchored at (0, 1), and RightTop ends at (0.9, 0.9).
        prompts.AddNewOnCell(cell);
        prompts.AddNewOnCell(cell);
        prompts.AddPrompt(button, UIPromptManager.Position.RightTop);
        Assert.Equal(1, cell.childCount);
        Assert.Equal(new Vector2(0, 1), ((RectTransform)cell.Find("UIPrompt")).anchorMin);
        Assert.Equal(new Vector2(0.9f, 0.9f), ((RectTransform)button.Find("UIPrompt")).anchorMax);
        // Removing from a parent that never had a prompt is expected to change nothing. The cell's
        // prompt is gone one frame after its own removal.
        prompts.RemovePrompt(new GameObject("other").transform);
        prompts.RemovePrompt(cell);
        Frames(1);
        Assert.Equal(0, cell.childCount);
        prompts.AddPrompt(cell, UIPromptManager.Position.Center);
        Assert.Equal(Vector2.zero, ((RectTransform)cell.Find("UIPrompt")).anchorMin);
    }

    [Fact]
    public void ANotificationShowsNewestFirstAndRemovesItselfAndWithoutItsContentNothingShows()
    {
        Play();
        var center = Game.uiNotificationCenter;
        center.notificationPrefab = Prefab<UINotification>().gameObject;
        // With no object tagged UINotificationContent, nothing is created.
        center.ShowNotification("lost");
        Assert.Empty(Object.FindObjectsOfType<UINotification>());

        // Created only now, so the later calls find it by its tag.
        var content = new GameObject("Content") { tag = "UINotificationContent" }.transform;
        // The newest notification goes first. The one given 1 is gone after 50 frames, and the
        // other after 230 frames in all.
        center.ShowNotification("first", 1);
        center.ShowNotification("second");
        Assert.Equal(new[] { "second", "first" }, content.Cast<Transform>().Select(t => t.GetComponent<UINotification>().text.text));
        Frames(50);
        Assert.Equal("second", content.Cast<Transform>().Single().GetComponent<UINotification>().text.text);
        Frames(180);
        Assert.Equal(0, content.childCount);
    }

    [Fact]
    public void RollingTextCountsUpInUnitsShowsNoOvershootAndFiresOnFinished()
    {
        Boot();
        var go = new GameObject("Rolling", typeof(Text));
        var rolling = go.AddComponent<RollingText>();
        bool finished = false;
        rolling.startNumber = 0;
        rolling.endNumber = 2000;
        rolling.OnFinished = () => finished = true;
        Frames(1);
        rolling.Run();
        Frames(15);
        var text = go.GetComponent<Text>();
        // 15 frames into a run from 0 to 2000, the text is expected at a third of the end value,
        // formatted by FormatAmount.
        Assert.Equal(Util.FormatAmount(2000 / 3.0), text.text);
        // A step of 0.7 reaches the end value exactly, yet OnFinished fires only on the following
        // frame.
        Frames(1, 0.7f);
        Assert.Equal("2.00K", text.text);
        Assert.False(finished);
        Frames(1);
        Assert.True(finished);
        Assert.Equal("2.00K", text.text);
    }
}
