/*
 * Tests that drive the play scene through launch, flight from planet to planet, screen taps, gold
 * finger holds, timed skills and their upgrades, and space objects, asserting on the state the
 * game keeps in Game's statics. Every test starts with Play, which boots a new game and builds the
 * scene's objects and prefabs. Time moves only through Frames or Engine.Frame, so 45 default
 * frames make one game second and Frames(n, 1f) makes n whole seconds. Launch, Skill and Count
 * shorten the steps that tests share, and every test ends with NoErrors.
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
using Object = UnityEngine.Object;

/// <summary>Launch and flight, tapping, gold finger, timed skills and their upgrades, space objects.</summary>
public class FlightTests : GameTest
{
    /// <summary>
    /// Set by Play; tests reach the launch pad, UI controller and ship through it.
    /// </summary>
    PlayScene scene;
    /// <summary>
    /// Built last in Play; tests call its animation-event methods directly, and each call stands
    /// for one planet animation ending or starting.
    /// </summary>
    GOPlanet planet;

    /// <summary>The play scene on a new game with what it holds for these jobs: camera, canvas, coin display, ship, planet and space objects.</summary>
    void Play()
    {
        // Boot resets the engine and the game statics, so Play always starts a fresh new game
        // before anything here is built.
        Boot();
        Game.player.Name = "pilot";
        SceneManager.LoadScene("PlayScene");
        // A frame runs after LoadScene, before anything is built, so the objects below are made
        // once the scene switch has been processed.
        Frames(1);
        // The tag lets Camera.main find this camera.
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("Canvas", typeof(Canvas));
        // The tutorial creator spawns these prefabs. A bare Animator prefab stands in for the
        // finger.
        var tut = Game.tutCreater;
        tut.prefabDlgTutorial = Prefab<DlgTutorial>().gameObject;
        tut.prefabTutTapAsteroid = Prefab<TutTapStone>().gameObject;
        tut.prefabTutTapBlackHole = Prefab<TutTapBlackhole>().gameObject;
        tut.prefabTutArrow = Prefab<TutArrow>().gameObject;
        tut.prefabTutFinger = Prefab<Animator>().gameObject;
        // Both currencies use the same FlyingCurrency prefab.
        var display = Build<CurrencyDisplay>();
        display.prefabFlyingSC = Prefab<FlyingCurrency>().gameObject;
        display.prefabFlyingHC = Prefab<FlyingCurrency>().gameObject;
        // Both currency stones come from Stone, so their numberFly carries a TextMesh. The video
        // and tips objects share one type and differ only by the dialog they open.
        var objects = Build<SpaceObjectManager>();
        objects.softCurrency = Stone().gameObject;
        objects.hardCurrency = Stone().gameObject;
        objects.blackHole = Prefab<GOSpaceObjectBlackHole>().gameObject;
        objects.videoAD = Prefab<GOSpaceObjectShowDialog>().gameObject;
        objects.videoAD.GetComponent<GOSpaceObjectShowDialog>().dialogPrefab = Prefab<DlgSpaceObjVideo>().gameObject;
        objects.tips = Prefab<GOSpaceObjectShowDialog>().gameObject;
        objects.tips.GetComponent<GOSpaceObjectShowDialog>().dialogPrefab = Prefab<DlgSpaceObjTips>().gameObject;
        scene = Build<PlayScene>();
        // The system menu's lists are other jobs' and would need their cell prefabs.
        scene.uiController.sysNav.gameObject.SetActive(false);
        // Build leaves speedLabel as a blank child, so the Text and AutoFlyLabel a tap label needs
        // are added here. The tap test later reads that Text.
        scene.ship.speedLabel.AddComponent<Text>();
        scene.ship.speedLabel.AddComponent<AutoFlyLabel>();
        // One GOEngine slot per engine in the ship data, so the scene's engine list has the same
        // count as Game.ship.engines.
        foreach (var engine in Game.ship.engines)
        {
            var slot = new GameObject("Engine", typeof(Animator), typeof(GOEngine));
            slot.transform.SetParent(scene.ship.transform);
            scene.ship.engines.Add(slot.GetComponent<GOEngine>());
        }
        planet = Build<GOPlanet>();
        // The closing frame lets the built objects run a first update before a test acts.
        Frames(1);
    }

    /// <summary>A prefab as a scene's field holds it; a space object also has its collider.</summary>
    static new T Prefab<T>() where T : Component
    {
        // This hides GameTest.Prefab. Only GOSpaceObject subclasses get the extra Collider, which
        // tap hits need.
        var c = GameTest.Prefab<T>();
        if (c is GOSpaceObject) c.gameObject.AddComponent<Collider>();
        return c;
    }

    /// <summary>
    /// A fly-number prefab whose numberFly gets a TextMesh. The space object test reads the "+"
    /// amount from it.
    /// </summary>
    GOSpaceObjectFlyNumber Stone()
    {
        var stone = Prefab<GOSpaceObjectFlyNumber>();
        stone.numberFly.AddComponent<TextMesh>();
        return stone;
    }

    /// <summary>
    /// Puts the ship in flight. The finger down starts the launch, and calling the launch
    /// animation's completion event directly leaves the ship flying straight.
    /// </summary>
    void Launch()
    {
        LeanTouch.RaiseFingerDown(new LeanFinger());
        scene.shipLaunch.OnAniAfterLaunchComplete();
    }


    static GOSkill Skill(string key) { return Game.goSkillRunner.GetSkillByKey(key); }

    /// <summary>
    /// Counts how often the notification is posted while act runs. The listener is keyed on this
    /// test and removed afterwards, so later steps are not counted. For example, an auto-tap
    /// skill's first second gives 2.
    /// </summary>
    int Count(string notification, Action act)
    {
        int n = 0;
        NotificationCenter.AddEventListener(notification, this, o => n++);
        act();
        NotificationCenter.RemoveEventListener(notification, this);
        return n;
    }

    [Fact]
    public void TouchOnThePadLaunchesAndTheShipFliesFromPlanetToPlanet()
    {
        Play();
        // A new game waits on the pad in Setup until the first touch.
        Assert.Equal(Ship.State.Setup, Game.ship.status);
        LeanTouch.RaiseFingerDown(new LeanFinger());
        Assert.Equal(Ship.State.Launching, Game.ship.status);
        Assert.False(Game.player.isNewGame);
        scene.shipLaunch.OnAniAfterLaunchComplete();
        Assert.Equal(Ship.State.Straight, Game.ship.status);
        Assert.False(scene.shipLaunch.gameObject.activeSelf);
        // Finishing the launch moves the tutorial on to the tap step.
        Assert.Equal((int)TutStep.TUT_TAPTAP, Game.player.tutStep);

        double sc = Game.player.SC;
        // 45 frames make one second. The ship covers 100 at its starting speed and earns SC at
        // SHIP_SC_RATE per unit of distance.
        Frames(45);
        Assert.Equal(100, Game.ship.distance, 3);
        Assert.Equal(sc + 100 * Global.SHIP_SC_RATE, Game.player.SC, 3);

        // Ten one-second frames stop the ship at the first planet, at 1000, where it loops.
        Frames(10, 1f);
        Assert.Equal(1000, Game.ship.distance);
        Assert.Equal(Ship.State.Looping, Game.ship.status);
        sc = Game.player.SC;
        // While looping, the distance stays put, but a second still earns as much as 100 units
        // would, times PLANET_SC_RATE_MULTIPLIER.
        Frames(1, 1f);
        Assert.Equal(1000, Game.ship.distance);
        Assert.Equal(sc + 100 * Global.SHIP_SC_RATE * Global.PLANET_SC_RATE_MULTIPLIER, Game.player.SC, 3);

        // The leave button and then the leave animation's end event send the ship straight again,
        // towards target 2.
        scene.uiController.planetInfo.OnBtnLeave();
        planet.OnEventAniLeaveFinish();
        Assert.Equal(Ship.State.Straight, Game.ship.status);
        Assert.Equal(2, Game.ship.currentTarget.id);

        // Exploring the next planet ahead of time makes the ship pass it automatically at 3000
        // rather than stop there. The auto-pass event then sets target 3.
        Game.planetSys.ExplorePlanet(Game.planetDataManager.GetPlanetByTarget(Game.ship.currentTarget));
        Frames(30, 1f);
        Assert.Equal(3000, Game.ship.distance);
        Assert.Equal(Ship.State.AutoPassing, Game.ship.status);
        planet.OnEventAniAutoPassFinish();
        Assert.Equal(Ship.State.Straight, Game.ship.status);
        Assert.Equal(3, Game.ship.currentTarget.id);
        NoErrors();
    }

    [Fact]
    public void TapsWhileFlyingAddSpeedForTheirDurationAndTheEleventhEndsTheTapTutorial()
    {
        Play();
        LeanTouch.RaiseFingerDown(new LeanFinger());
        // The touch that launches is not counted as a screen tap.
        Assert.Equal(0, Game.statistic.countTapScreen);
        scene.shipLaunch.OnAniAfterLaunchComplete();
        var tap = Game.goSkillRunner.SkillTap();
        double speed = Game.ship.CurrentSpeed;
        // Ten taps in flight each add SpeedPerTap. The tutorial stays at the tap step until the
        // eleventh.
        for (int i = 0; i < 10; i++) LeanTouch.RaiseFingerDown(new LeanFinger());
        Assert.Equal(speed + 10 * tap.SpeedPerTap, Game.ship.CurrentSpeed, 3);
        Assert.Equal(10, Game.statistic.countTapScreen);
        Assert.Equal((int)TutStep.TUT_TAPTAP, Game.player.tutStep);
        LeanTouch.RaiseFingerDown(new LeanFinger());
        Assert.Equal((int)TutStep.TUT_FIRST_UPGRADE, Game.player.tutStep);

        // The tap label shows "+" and the formatted per-tap speed.
        var label = Object.FindObjectsOfType<AutoFlyLabel>().First();
        Assert.Equal("+" + Util.FormatDistance(tap.SpeedPerTap), label.GetComponent<Text>().text);
        var from = label.transform.position;
        // After 50 frames, a little over a second, the label has moved its full maxDistance and
        // the tap speed has worn off.
        Frames(50);
        Assert.Equal(from + label.maxDistance, label.transform.position);
        Assert.Equal(speed, Game.ship.CurrentSpeed, 3);

        // A tap over the GUI leaves the count at 11, so it is not counted.
        LeanTouch.RaiseFingerDown(new LeanFinger { IsOverGui = true });
        Assert.Equal(11, Game.statistic.countTapScreen);
        NoErrors();
    }

    [Fact]
    public void HoldingAFingerKeepsTheGoldFingerMultiplierOnlyOnceTheSkillHasALevel()
    {
        Play();
        Launch();
        var finger = new LeanFinger();
        var gold = Game.goSkillRunner.SkillGoldFinger;
        // With no level in gold finger, holding does nothing and the SC multiplier stays 1.
        LeanTouch.RaiseFingerHeldDown(finger);
        Assert.False(gold.Using);
        Assert.Equal(1, Game.ship.modifySCMultiplier.ModifiedValue);

        Game.goSkillRunner.ActiveSkillGoldFinger();
        LeanTouch.RaiseFingerHeldDown(finger);
        Assert.True(gold.Using);
        double sc = Game.player.SC;
        // Each frame is followed by a held-set event, so ten frames earn ten 45ths of a second's
        // SC times GoldMultiplier. For example, at speed 100 that is 10 × 100 / 45 ≈ 22.2
        // distance's worth.
        for (int i = 0; i < 10; i++) { Frames(1); LeanTouch.RaiseFingerHeldSet(finger); }
        Assert.Equal(sc + 10 * Game.ship.CurrentSpeed / 45 * Global.SHIP_SC_RATE * gold.GoldMultiplier, Game.player.SC, 3);
        LeanTouch.RaiseFingerHeldUp(finger);
        Assert.False(gold.Using);
        Assert.Equal(1, Game.ship.modifySCMultiplier.ModifiedValue);

        // Reaching a planet ends the hold at the next move.
        LeanTouch.RaiseFingerHeldDown(finger);
        // Ten seconds bring the ship to the planet, and the next held-set ends the hold.
        Frames(10, 1f);
        Assert.Equal(Ship.State.Looping, Game.ship.status);
        LeanTouch.RaiseFingerHeldSet(finger);
        Assert.False(gold.Using);
        NoErrors();
    }

    [Fact]
    public void SkillButtonCastsCoolsAndOffersToClearTheCooldownForHC()
    {
        Play();
        Launch();
        var boost = Skill("SK_SPEEDBOOST");
        var button = Build<UISkillButton>();
        var clear = Prefab<DlgClearSkillCD>();
        clear.prefabHCNotEnough = Prefab<DlgNotEnoughDM>().gameObject;
        button.prefabClearSkillCD = clear.gameObject;
        button.skill = boost;
        // Clicking a ready skill casts it: speed boost doubles the ship's skill multiplier and
        // counts one skill use.
        button.OnBtnClick();
        Assert.Equal(GOSkill.State.Casting, boost.state);
        Assert.Equal(2, Game.ship.modifySkillMultiplier.ModifiedValue);
        Assert.Equal(1, Game.statistic.CountSkillUsed);
        // After five seconds the button shows the formatted remaining duration.
        Frames(45 * 5);
        Assert.Equal(Util.FormatTime(boost.RemaindDuration()), button.textTime.text);
        // Five more seconds and two frames end the ten-second cast. The skill cools, the
        // multiplier returns to 1 and the mask shows.
        Frames(45 * 5 + 2);
        Assert.Equal(GOSkill.State.Cooling, boost.state);
        Assert.Equal(1, Game.ship.modifySkillMultiplier.ModifiedValue);
        Assert.True(button.goMask.activeSelf);

        // Clicking a cooling skill opens the dialog to clear the cooldown for 4 HC.
        button.OnBtnClick();
        var dlg = Object.FindObjectsOfType<DlgClearSkillCD>().Single();
        Assert.Equal(Util.FormatMoney(4), dlg.textPrice.text);
        // With all HC spent, buying opens the not-enough dialog and the skill keeps cooling.
        Game.player.Cost(Player.Currency.HC, Game.player.HC);
        dlg.OnBtnBuy();
        Assert.Single(Object.FindObjectsOfType<DlgNotEnoughDM>());
        Assert.Equal(GOSkill.State.Cooling, boost.state);
        // Adding 6 HC gives enough: the purchase takes 4 and leaves 2. The skill is ready from the
        // next frame.
        Game.player.AddCurrency(Player.Currency.HC, 6);
        dlg.OnBtnBuy();
        Assert.Equal(2, Game.player.HC);
        Frames(1);
        Assert.Equal(GOSkill.State.Ready, boost.state);

        // A ready skill starts only while the ship flies straight.
        Assert.Equal(Ship.State.Looping, Game.ship.status);
        button.OnBtnClick();
        Assert.Equal(GOSkill.State.Ready, boost.state);
        planet.OnEventAniLeaveFinish();
        button.OnBtnClick();
        Assert.Equal(GOSkill.State.Casting, boost.state);
        NoErrors();
    }

    [Fact]
    public void EachSkillHasItsEffectWhileCastingAndEndsIt()
    {
        Play();
        Launch();
        var effects = Build<GOSkillEffect>();
        var tapSkill = Game.skillSys.SkillTap();

        var autoTap = Skill("SK_AUTOTAP");
        // Auto-tap posts its tap notification twice in its first second and adds tap speed while
        // it casts.
        Assert.Equal(2, Count(GOSkillAutoTap.Notify_SKillAutoTapOnce, () => { autoTap.BeginSkill(); Frames(45); }));
        Assert.True(Game.ship.CalcSkillTapSpeed() > 0);
        // Ten more seconds have ended the cast, and the skill tap speed is back to 0.
        Frames(45 * 10);
        Assert.Equal(GOSkill.State.Cooling, autoTap.state);
        Assert.Equal(0, Game.ship.CalcSkillTapSpeed());

        var tapBoost = Skill("SK_TAPBOOST");
        // Tap boost doubles the tap skill's boost for ten seconds.
        tapBoost.BeginSkill();
        Assert.Equal(2, tapSkill.modifySkillBoost.ModifiedValue);
        Frames(45 * 10 + 2);
        Assert.Equal(1, tapSkill.modifySkillBoost.ModifiedValue);

        double sc = Game.player.SC;
        var storm = Skill("SK_GOLDSTORM");
        // Gold storm multiplies SC by 5 and spawns its effects as children of the GOSkillEffect
        // object.
        storm.BeginSkill();
        Assert.Equal(5, Game.ship.modifySCMultiplier.ModifiedValue);
        Frames(45);
        Assert.InRange(effects.transform.childCount - 3, 5, 6);
        // Once the storm's multiplier is back to 1, a further second adds no effect children.
        Frames(45 * 30);
        Assert.Equal(1, Game.ship.modifySCMultiplier.ModifiedValue);
        int stormEffects = effects.transform.childCount;
        Frames(45);
        Assert.Equal(stormEffects, effects.transform.childCount);

        var hole = Skill("SK_BLACKHOLE");
        // Black hole raises both the ship's skill multiplier and the tap boost to 3. Their product
        // shows that both are back to 1 after ten seconds.
        hole.BeginSkill();
        Assert.Equal(3, Game.ship.modifySkillMultiplier.ModifiedValue);
        Assert.Equal(3, tapSkill.modifySkillBoost.ModifiedValue);
        Frames(45 * 10 + 2);
        Assert.Equal(1, Game.ship.modifySkillMultiplier.ModifiedValue * tapSkill.modifySkillBoost.ModifiedValue);

        // Ten one-second frames reach the planet, and the enter-start event runs there.
        Frames(10, 1f);
        planet.OnEventAniEnterStart();
        sc = Game.player.SC;
        var hc2sc = Skill("SK_HC2SC");
        // HC to SC pays at once and cools within one frame. The payment is
        // CalcMoneyWithoutSkill(3600) plus that frame's planet earnings.
        hc2sc.BeginSkill();
        Frames(1);
        Assert.Equal(GOSkill.State.Cooling, hc2sc.state);
        Assert.Equal(sc + Game.ship.CalcMoneyWithoutSkill(3600) + Game.ship.CalcMoney(1f / 45) * Global.PLANET_SC_RATE_MULTIPLIER, Game.player.SC, 3);

        sc = Game.player.SC;
        var shift = (GOSkillTimeShift)Skill("SK_TIMESHIFT");
        int before = effects.transform.childCount;
        // Time shift adds one effect child and sets the space object speed modifier to 30.
        shift.BeginSkill();
        Assert.Equal(before + 1, effects.transform.childCount);
        Frames(10);
        Assert.Equal(30, SpaceObjectManager.ModifySpeed.ModifiedValue);
        Frames(15);
        // Over 25 frames the player gains CalcMoneyWithoutSkill(600) plus 25 frames of earnings,
        // both times the planet multiplier.
        Assert.Equal(sc + Game.ship.CalcMoneyWithoutSkill(600) * Global.PLANET_SC_RATE_MULTIPLIER + 25 * Game.ship.CalcMoney(1f / 45) * Global.PLANET_SC_RATE_MULTIPLIER, Game.player.SC, 3);
        Frames(45);
        // A second later the space object speed is back to 1.
        Assert.Equal(1, SpaceObjectManager.ModifySpeed.ModifiedValue);
        NoErrors();
    }

    [Fact]
    public void SkillsThatAreNotGlobalPauseAtAPlanetAndResumeWithTheirBonusesAfterLeaving()
    {
        Play();
        Launch();
        var boost = Skill("SK_SPEEDBOOST");
        var autoTap = (GOSkillAutoTap)Skill("SK_AUTOTAP");
        var hole = Skill("SK_BLACKHOLE");
        // The alien modifier of 2 doubles auto-tap, which shows after leaving as 4 notifications a
        // second instead of 2.
        autoTap.modifierValueAlien.SetModifier("alien", 2);
        boost.BeginSkill();
        autoTap.BeginSkill();
        hole.BeginSkill();
        Frames(45 * 2);
        // Entering a planet pauses speed boost and auto-tap but not black hole. Black hole keeps
        // its multiplier of 3 and, during the 20 seconds at the planet, ends its cast and
        // cooldown.
        planet.OnEventAniEnterStart();
        Assert.Equal(GOSkill.State.Pausing, boost.state);
        Assert.Equal(GOSkill.State.Pausing, autoTap.state);
        Assert.Equal(GOSkill.State.Casting, hole.state);
        Assert.Equal(3, Game.ship.modifySkillMultiplier.ModifiedValue);
        Assert.Equal(0, Count(GOSkillAutoTap.Notify_SKillAutoTapOnce, () => Frames(45 * 20)));
        Assert.Equal(GOSkill.State.Ready, hole.state);

        planet.OnEventAniLeaveFinish();
        // After leaving, speed boost casts again with its multiplier of 2 and the 8 of its 10
        // seconds that were left after 2.
        Assert.Equal(GOSkill.State.Casting, boost.state);
        Assert.Equal(2, Game.ship.modifySkillMultiplier.ModifiedValue);
        Assert.Equal(8, boost.RemaindDuration(), 1);
        Assert.Equal(4, Count(GOSkillAutoTap.Notify_SKillAutoTapOnce, () => Frames(45)));
        NoErrors();
    }

    [Fact]
    public void SkillTimersSurviveASaveAndALoad()
    {
        Play();
        Launch();
        Skill("SK_SPEEDBOOST").BeginSkill();
        Skill("SK_SHOP_TAPBOOST").BeginSkill();
        Frames(45 * 5);
        // The engine is paused, as the app would be, before Boot starts the game afresh on the
        // same data path.
        Engine.Pause(true);

        // Casting ends with the app, a skill bought in the shop goes on.
        Boot();
        // A saved game boots straight into PlayScene.
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        var boost = Skill("SK_SPEEDBOOST");
        // The cast speed boost comes back cooling, with 55 to 65 seconds of cooldown left, and
        // without its multiplier. The shop skill keeps casting with its 5× tap boost.
        Assert.Equal(GOSkill.State.Cooling, boost.state);
        Assert.InRange(boost.RemaindCD(), 55, 65);
        Assert.Equal(1, Game.ship.modifySkillMultiplier.ModifiedValue);
        var shop = Skill("SK_SHOP_TAPBOOST");
        Assert.Equal(GOSkill.State.Casting, shop.state);
        Assert.InRange(shop.RemaindDuration(), 15, 25);
        Assert.Equal(5, Game.skillSys.SkillTap().modifySkillBoost.ModifiedValue);

        // A skill paused at a planet keeps what was left of its casting.
        Game.goSkillRunner.PauseAllSkill();
        double left = shop.RemaindDuration();
        Frames(45);
        Engine.Pause(true);
        Boot();
        shop = Skill("SK_SHOP_TAPBOOST");
        Assert.Equal(GOSkill.State.Pausing, shop.state);
        Assert.Equal(left, shop.RemaindDuration(), 3);
        Game.goSkillRunner.ResumeAllSkill();
        Assert.Equal(GOSkill.State.Casting, shop.state);
        Assert.Equal(left, shop.RemaindDuration(), 3);
        NoErrors();
    }

    [Fact]
    public void SkillCellUpgradePaysSCAlongTheCostCurveAndTheButtonShowsTheLevel()
    {
        Play();
        Launch();
        var autoTap = Skill("SK_AUTOTAP");
        var button = Build<UISkillButton>();
        Build<UISkillBar>().skillBtns.Add(button);  // the button starts first, the bar then gives it its skill
        Frames(1);
        Assert.Same(autoTap, button.skill);
        var cell = Build<UISkillCell>();
        cell.BindData(autoTap);
        // Sets SC to exactly 600. The first upgrade costs 200 and the next costs 300.
        Game.player.AddCurrency(Player.Currency.SC, 600 - Game.player.SC);
        cell.OnBtnUpgrade();
        Assert.Equal(1, autoTap.mdSkill.level);
        Assert.Equal(400, Game.player.SC, 3);
        Assert.Equal("1", button.textLevel.text);
        Assert.Equal(Util.FormatMoney(300), cell.textCost.text);
        cell.OnBtnUpgrade();
        Assert.Equal(2, autoTap.mdSkill.level);
        Assert.Equal(100, Game.player.SC, 3);
        // The third upgrade costs more than the 100 SC left, so neither the level nor the SC
        // changes.
        cell.OnBtnUpgrade();
        Assert.Equal(2, autoTap.mdSkill.level);
        Assert.Equal(100, Game.player.SC, 3);
        Assert.Equal("Lv 2", cell.textLevel.text);
        NoErrors();
    }

    [Fact]
    public void TapSkillUpgradesByTheChosenStepAtTheSummedCostAndEndsTheUpgradeTutorial()
    {
        Play();
        Launch();
        Game.player.tutStep = (int)TutStep.TUT_FIRST_UPGRADE;
        var tap = Game.goSkillRunner.SkillTap();
        var cell = Build<UISkillCell>();
        cell.BindData(tap);
        // With the X10 step from level 1, the cost is the sum of 20·1.2^k for k from 1 to 10, a
        // geometric series of about 623.01.
        Game.player.curUpgradeLevel = Upgradable.Level.X10;
        double cost = 20 * Math.Pow(1.2, 1) * (Math.Pow(1.2, 10) - 1) / 0.2;
        // SC is set one above the cost, so exactly 1 remains after the purchase. Ten levels take
        // the skill from 1 to 11.
        Game.player.AddCurrency(Player.Currency.SC, cost + 1 - Game.player.SC);
        Assert.Equal(cost, tap.mdSkill.Cost, 3);
        cell.OnBtnUpgrade();
        Assert.Equal(11, tap.mdSkill.level);
        Assert.Equal(1, Game.player.SC, 3);
        // The upgrade ends the first-upgrade tutorial step.
        Assert.Equal((int)TutStep.TUT_FIRST_UPGRADE + 1, Game.player.tutStep);
        NoErrors();
    }

    [Fact]
    public void SpaceObjectsSpawnOnTheirTimersAndOnTapWhichTheTouchsHitCallsEachGivesItsReward()
    {
        Play();
        Launch();
        // Twenty seconds put the ship at the first planet, where no space object spawns.
        Frames(20, 1f);
        Assert.Equal(Ship.State.Looping, Game.ship.status);
        Assert.Empty(Object.FindObjectsOfType<GOSpaceObject>());

        // Past the first planet they come; a stone due while the ship was there comes its offset after leaving.
        scene.uiController.planetInfo.OnBtnLeave();
        planet.OnEventAniLeaveFinish();
        float left = Time.time;
        var spawned = new Dictionary<SpaceObjectManager.SpaceObjectInfo.Type, GOSpaceObject>();
        // Steps in quarter-second frames for up to 130 game seconds until all five types have
        // appeared. The SC stone is expected 5 to 5.25 seconds after leaving.
        for (int i = 0; i < 4 * 130 && spawned.Count < 5; i++)
        {
            Engine.Frame(0.25f);
            foreach (var o in Object.FindObjectsOfType<GOSpaceObject>())
                if (!spawned.ContainsKey(o.soInfo.type))
                {
                    spawned[o.soInfo.type] = o;
                    if (o.soInfo.type == SpaceObjectManager.SpaceObjectInfo.Type.SC) Assert.InRange(Time.time - left, 5, 5.25);
                }
        }
        Assert.Equal(5, spawned.Count);

        double sc = Game.player.SC;
        var stone = (GOSpaceObjectFlyNumber)spawned[SpaceObjectManager.SpaceObjectInfo.Type.SC];
        stone.OnTap();
        // A stone is worth thirty seconds of flight at the speed without skills. It shows that
        // amount as "+" text and counts one stone tap.
        double value = Game.ship.SpeedWithoutSkill * 30 * Global.SHIP_SC_RATE;
        Assert.Equal(sc + value, Game.player.SC, 3);
        Assert.Equal("+" + Util.FormatMoney(value), stone.numberFly.GetComponent<TextMesh>().text);
        Assert.Equal(1, Game.statistic.countTapFallingStone);
        double hc = Game.player.HC;
        spawned[SpaceObjectManager.SpaceObjectInfo.Type.HC].OnTap();
        Assert.Equal(hc + 1, Game.player.HC);

        // Tapping the black hole object casts the black hole skill and counts the tap.
        spawned[SpaceObjectManager.SpaceObjectInfo.Type.BLACKHOLE].OnTap();
        Assert.Equal(GOSkill.State.Casting, Skill("SK_BLACKHOLE").state);
        Assert.Equal(1, Game.statistic.countTapBlackHole);

        spawned[SpaceObjectManager.SpaceObjectInfo.Type.VIDEO].OnTap();
        spawned[SpaceObjectManager.SpaceObjectInfo.Type.TIPS].OnTap();
        Frames(1);
        // The video dialog offers a "+" amount, and the tips dialog shows one of the loaded tips.
        Assert.StartsWith("+", Object.FindObjectOfType<DlgSpaceObjVideo>().textAmount.text);
        Assert.Contains(Object.FindObjectOfType<DlgSpaceObjTips>().textTips.text, Game.tipsDataManager.objects.Select(t => t.Tips));
        Frames(6, 1f);
        // Six seconds later the stone is destroyed. Unity's overloaded == makes the destroyed
        // object compare equal to null.
        Assert.True(stone == null);

        // A mover that comes this late still hovers at its first spot first.
        var mover = Build<GOSpaceObjectMoveAD>();
        // The mover is built late with two spots, and after two frames it still sits at the first
        // spot, Vector3.one.
        mover.spots = new[] { new GOSpaceObjectMoveAD.MoveSpot { position = Vector3.one }, new GOSpaceObjectMoveAD.MoveSpot() };
        Frames(2);
        Assert.Equal(Vector3.one, mover.transform.position);
        NoErrors();
    }
}
