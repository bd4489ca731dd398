/*
 * Drives the game's shop and ad flows inside a running play scene. It covers in-app purchases
 * through FakeStore, the beginner and powerup packs and their timers, shop skills paid in HC,
 * rewarded videos, the ad boost and offerwall credits. Most tests start with Play, which fills
 * Game.UI and the display field; the helpers below read those. A purchase that must succeed is
 * preceded by setting FakeStore.ApproveNextPurchase, and without it the buy ends in the
 * TEXT_PURCHASE_FAILED dialog. Time is advanced with Frames and RunUntil, and most tests end with
 * NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrideRia;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Game = Escape.Game;
using Object = UnityEngine.Object;

public class ShopTests : GameTest
{
    /// <summary>
    /// Built by Play; HCCounter reads its HC text, so it is only usable after Play has run.
    /// </summary>
    CurrencyDisplay display;

    /// <summary>A new game in the play scene, with a Canvas, the dialogs the UI helpers open and the HC counter coins fly to.</summary>
    void Play()
    {
        Boot();
        SceneManager.LoadScene("PlayScene");
        // Unity finishes LoadScene on the next frame, so the Canvas and display below are created
        // in the loaded play scene.
        Frames(1);
        new GameObject("Canvas", typeof(Canvas));
        // All three UI prefabs are the same plain Dialog, so Shown can find any of them by its
        // text.
        Game.UI.prefabIndicator = Prefab<Dialog>().gameObject;
        Game.UI.prefabTips = Prefab<Dialog>().gameObject;
        Game.UI.prefabAlert = Prefab<Dialog>().gameObject;
        display = Build<CurrencyDisplay>();
        var coin = new GameObject("FlyingHC");
        // Kept inactive so it works only as a template: FindObjectsOfType skips inactive objects,
        // so it never counts as a coin still in flight.
        coin.SetActive(false);
        display.prefabFlyingHC = display.prefabFlyingSC = coin.AddComponent<FlyingCurrency>().gameObject;
        Frames(1);
    }


    /// <summary>
    /// FindObjectsOfType returns only active objects, so closed dialogs and inactive templates are
    /// not counted.
    /// </summary>
    static T[] Open<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    /// <summary>
    /// Compares against the localised text of the key, so a check passes in any language; dialogs
    /// without a text component are skipped.
    /// </summary>
    static bool Shown(string key) { return Open<Dialog>().Any(d => d.textContent != null && d.textContent.text == L10N.T(key)); }

    string HCCounter { get { return display.textHC.GetComponent<Text>().text; } }

    /// <summary>Collects the reward of the AlertAddCurrency that a video or the offerwall opened; returns what it added.</summary>
    static double Collect(Player.Currency currency = Player.Currency.HC)
    {
        // Exactly one alert must be open; if a second one opened, the wait fails instead of
        // collecting the wrong reward.
        Assert.True(RunUntil(() => Open<AlertAddCurrency>().Length == 1));
        Func<double> balance = () => currency == Player.Currency.HC ? Game.player.HC : Game.player.SC;
        double before = balance();
        Open<AlertAddCurrency>()[0].OnBtnCollect();
        // The difference around OnBtnCollect is only what collecting credited; for example, an
        // offerwall credit of 30 returns 30.
        return balance() - before;
    }

    /// <summary>Waits until a video can be watched, and one frame more: ADManager takes a load's result on the frame after the SDK reports it.</summary>
    static void VideoReady(Func<bool> ready)
    {
        Assert.True(RunUntil(ready));
        Frames(1);
    }

    [Fact]
    public void BuyingAnHCPackFailsUnpaidThenAddsItsHCAndFliesTheCoins()
    {
        Play();
        var cell = Build<UIShopItemCell>();
        var item = Game.shopSys.shopListItems[1];
        cell.BindData(item);
        double hc = Game.player.HC;

        // Not approved: a failure dialog, and neither the balance nor the bought record changes.
        cell.OnBtnBuy();
        Frames(1);
        Assert.True(Shown("TEXT_PURCHASE_FAILED"));
        Assert.Equal(hc, Game.player.HC);
        Assert.False(Game.shopSys.HaveBoughtItem(item));

        FakeStore.ApproveNextPurchase = true;
        cell.OnBtnBuy();
        // An approved purchase credits HC at once, with no frame in between.
        Assert.Equal(hc + item.count, Game.player.HC);
        Assert.True(Game.shopSys.HaveBoughtItem(item));
        // The counter still shows the old balance while the coins fly; after 150 frames it shows
        // the new total and no coin remains.
        Assert.Equal(Util.FormatMoney(hc), HCCounter);
        Frames(150);
        Assert.Equal(Util.FormatMoney(hc + item.count), HCCounter);
        Assert.Empty(Open<FlyingCurrency>());
        NoErrors();
    }

    [Fact]
    public void RestoreButtonGivesTheGoldFingerBackOnlyWhenThePowerupPackWasBought()
    {
        Play();
        var button = Build<IAPRestoreButton>();
        Frames(1);
        // With nothing bought the button is disabled; invoking onClick directly goes past that and
        // must still grant nothing and open no dialog.
        Assert.False(button.GetComponent<Button>().interactable);
        button.GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.False(Game.goSkillRunner.SkillGoldFinger.CanUsed);
        Assert.Empty(Open<Dialog>());

        // The purchase is on record but the skill is not (the game's own data was cleared).
        FakeStore.ApproveNextPurchase = true;
        Game.shopSys.BuyProduct(Game.shopDataManager.PowerupPack(), null);
        // A new button is built after the purchase so that it reads the purchase state again.
        button = Build<IAPRestoreButton>();
        Frames(1);
        Assert.True(button.GetComponent<Button>().interactable);
        button.GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.True(Game.goSkillRunner.SkillGoldFinger.CanUsed);
        Assert.True(Shown("TEXT_SHOP_IAP_RECOVER"));
        NoErrors();
    }

    [Fact]
    public void BeginnerPackStartsPastItsPlanetCountsDownAndGivesHCAndTheAlien()
    {
        Play();
        var pack = Build<BeginnerPackController>();
        pack.prefabBeginnerPack = Prefab<DlgBeginnerPack>().gameObject;
        var button = Build<ButtonBeginnerPack>();
        var planet = Build<GOPlanet>();
        // Before the ship reaches the pack's planet, the pack button stays hidden.
        Frames(100);
        Assert.False(button.gameObject.activeSelf);
        while (Game.ship.currentTarget.id < Global.BEGINNER_PACK_PLANET) Game.ship.AheadToNextTarget();
        // Leaving the planet whose id is BEGINNER_PACK_PLANET does not start the pack yet; leaving
        // the one after it does.
        planet.OnEventAniLeaveFinish();
        Assert.False(pack.HaveStartShowPack);

        Game.ship.AheadToNextTarget();
        planet.OnEventAniLeaveFinish();
        Frames(1);
        Assert.True(pack.IsPackShowing);
        var dlg = Open<DlgBeginnerPack>().Single();
        Assert.Equal(string.Format(L10N.T("TEXT_IAP_NAME"), Global.BEGINNER_PACK_HC), dlg.textHCAmount.text);
        // The remaining time is the pack's hours in seconds, less up to 5 seconds already elapsed;
        // for a 2-hour pack, between 7195 and 7200.
        Assert.InRange(pack.RemainTime, Global.BEGINNER_PACK_TIME * 3600 - 5, Global.BEGINNER_PACK_TIME * 3600);
        button.gameObject.SetActive(true);
        Frames(1);
        Assert.True(button.gameObject.activeSelf);
        Assert.Equal(Util.FormatTime(pack.RemainTime), button.textRemaindTime.text);

        double hc = Game.player.HC;
        dlg.OnBtnBuy();
        Frames(1);
        Assert.True(Shown("TEXT_PURCHASE_FAILED"));
        Assert.False(pack.HaveBoughtPack);
        FakeStore.ApproveNextPurchase = true;
        dlg.OnBtnBuy();
        // After the approved buy, the frames let the pack close its dialog and hide its button.
        Frames(30);
        Assert.Equal(hc + Global.BEGINNER_PACK_HC, Game.player.HC);
        Assert.True(Game.alienSys.dictAliens.ContainsKey(Global.BEGINNER_PACK_ALIEN));
        Assert.True(pack.HaveBoughtPack);
        Assert.Empty(Open<DlgBeginnerPack>());
        Assert.False(button.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void PowerupPackIsOfferedAfterTheBeginnerPackAndGivesItsHCAndTheGoldFinger()
    {
        Play();
        var beginner = Build<BeginnerPackController>();
        // Marks the beginner pack as started and moves its start back by its full length so that
        // it is over; the powerup pack is only offered after that.
        beginner.HaveStartShowPack = true;
        beginner.PackStartTime = DateTime.UtcNow.AddHours(-Global.BEGINNER_PACK_TIME);
        var pack = Build<PowerupPackController>();
        pack.prefabPowerupPack = Prefab<DlgPowerupPack>().gameObject;
        Assert.False(pack.HaveStartShowPack);
        Frames(100);
        Assert.True(pack.IsPackShowing);

        var item = Game.shopDataManager.PowerupPack();
        var row = Build<UIShopItemCell>();
        row.BindData(item);
        // The shop shows the row again: now it listens for the purchase.
        row.gameObject.SetActive(false);
        row.gameObject.SetActive(true);
        // Buying the powerup row from the shop opens the powerup dialog instead of charging at
        // once.
        row.OnBtnBuy();
        Frames(1);
        var dlg = Open<DlgPowerupPack>().Single();
        Assert.Equal(string.Format(L10N.T("TEXT_IAP_NAME"), item.count), dlg.textHCAmount.text);
        double hc = Game.player.HC;
        dlg.OnBtnBuy();
        Frames(1);
        Assert.True(Shown("TEXT_PURCHASE_FAILED"));
        Assert.False(pack.HaveBoughtPack);

        FakeStore.ApproveNextPurchase = true;
        dlg.OnBtnBuy();
        Assert.Equal(hc + item.count, Game.player.HC);
        Assert.True(Game.goSkillRunner.SkillGoldFinger.CanUsed);
        Assert.True(pack.HaveBoughtPack);
        Assert.False(pack.IsPackShowing);
        Assert.Equal(Util.FormatMoney(hc), HCCounter);
        Frames(150);
        Assert.Equal(Util.FormatMoney(hc + item.count), HCCounter);
        // Unity's == reports a destroyed object as null: the shop row is removed once the pack is
        // bought.
        Assert.True(row == null);
        Assert.Empty(Open<DlgPowerupPack>());
        NoErrors();
    }

    [Fact]
    public void ShopSkillIsPaidInHCAndCastOrOffersTheNearestPackWhenShort()
    {
        Play();
        // Any group 8 skill with a cost except the time shift one, which needs a straight flight
        // and is tested on its own.
        var skill = Game.goSkillRunner.GetSkillsByGroup(8).First(s => s.Cost() > 0 && !s.sdSkill.key.Contains("TIMESHIFT"));
        var cell = Build<UIShopSkillCell>();
        cell.prefabHCNotEnough = Prefab<DlgNotEnoughDM>().gameObject;
        cell.BindData(skill);
        // Empties HC and then gives one less than the skill's cost, so the first buy is exactly
        // one short.
        Game.player.Cost(Player.Currency.HC, Game.player.HC);
        Game.player.AddCurrency(Player.Currency.HC, skill.Cost() - 1);

        cell.OnBtnBuy();
        Frames(1);
        var dlg = Open<DlgNotEnoughDM>().Single();
        // The offer is the item from GetShopNearlyItemByHC(1); its count is what the approved
        // purchase adds below.
        Assert.Equal(Game.shopDataManager.GetShopNearlyItemByHC(1).DisplayPrice, dlg.textPrice.text);
        Assert.Equal(GOSkill.State.Ready, skill.state);
        Assert.Equal(skill.Cost() - 1, Game.player.HC);

        FakeStore.ApproveNextPurchase = true;
        dlg.OnBtnBuy();
        // For example, a cost of 100 and an offered item of 500 leaves 99 + 500 = 599 HC.
        double hc = skill.Cost() - 1 + Game.shopDataManager.GetShopNearlyItemByHC(1).count;
        Assert.Equal(hc, Game.player.HC);
        cell.OnBtnBuy();
        Frames(10);
        // The second buy casts the skill, takes its cost, disables the button and shows the
        // cooldown text.
        Assert.Equal(GOSkill.State.Casting, skill.state);
        Assert.Equal(hc - skill.Cost(), Game.player.HC);
        Assert.False(cell.btnBuy.interactable);
        Assert.True(cell.textCD.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ShopVideoGivesFreeHCOnCollectThenCoolsDown()
    {
        Play();
        var cell = Build<UIShopVideoCell>();
        cell.prefabAlertAddCurrency = Prefab<AlertAddCurrency>().gameObject;
        VideoReady(() => cell.btnWatch.interactable);
        double hc = Game.player.HC;
        cell.OnBtnWatch();
        // Watching alone adds nothing; the HC is only credited when the alert is collected.
        Assert.True(RunUntil(() => Open<AlertAddCurrency>().Length == 1));
        Assert.Equal(hc, Game.player.HC);
        Assert.Equal(Global.FREE_DM_COUNT, Collect());

        Frames(30);
        // During the cooldown the button is disabled, and pressing it anyway opens no alert.
        Assert.False(cell.btnWatch.interactable);
        cell.OnBtnWatch();
        Frames(10);
        Assert.Empty(Open<AlertAddCurrency>());

        // Stores the last watch as exactly one cooldown ago in local time; switching the cell off
        // and on makes it read that again and unlock.
        ObscuredPrefs.SetLong(UIShopVideoCell.KeyShopLastWatchAD, DateTime.Now.AddSeconds(-Global.FREE_DM_COOLDOWN).ToBinary());
        cell.gameObject.SetActive(false);
        cell.gameObject.SetActive(true);
        Assert.True(RunUntil(() => cell.btnWatch.interactable));
        Assert.Equal(L10N.T("TEXT_SHOP_VIDEO_DESC"), cell.textDesc.text);
        NoErrors();
    }

    [Fact]
    public void AdBoostDoublesEarningsFourHoursAVideoAtMostSixAndSurvivesARestart()
    {
        Play();
        var boost = Build<AdBoostController>();
        var cell = Build<UIShopAdBoostCell>();
        double money = Game.ship.CalcMoney(1);
        Assert.True(money > 0);
        // Each video adds AddHoursPerAd hours; the wait allows 0.1 hour of slack for time spent
        // running frames.
        for (int i = 1; i <= AdBoostController.MaxWatchTimes; i++)
        {
            VideoReady(() => cell.btnWatch.interactable && Game.adManager.CanShowVideo());
            cell.OnBtnWatch();
            Assert.True(RunUntil(() => boost.RemaindTime.TotalHours > i * AdBoostController.AddHoursPerAd - 0.1));
        }
        // While the boost runs, CalcMoney is multiplied by AdBoostValue.
        Assert.Equal(AdBoostController.AdBoostValue * money, Game.ship.CalcMoney(1));
        Frames(30);
        Assert.False(cell.btnWatch.interactable);
        // After MaxWatchTimes videos the button is disabled, and pressing it anyway adds no time,
        // so the total stays under 24 hours.
        cell.OnBtnWatch();
        Frames(10);
        Assert.True(boost.RemaindTime.TotalHours < 24);

        Engine.Pause(true);
        // After the restart, earnings are plain until a new AdBoostController is built; it then
        // brings the saved boost back.
        Play();
        Assert.Equal(money, Game.ship.CalcMoney(1));
        boost = Build<AdBoostController>();
        Frames(60);
        Assert.Equal(AdBoostController.AdBoostValue * money, Game.ship.CalcMoney(1));
        NoErrors();
    }

    [Fact]
    public void OfferwallOpensAndItsCreditGivesHC()
    {
        Play();
        var controller = Build<IronSourceController>();
        controller.prefabAlertAddCurrency = Prefab<AlertAddCurrency>().gameObject;
        // Switching it off and on runs its enable handling again, now with the alert prefab
        // assigned.
        controller.gameObject.SetActive(false);
        controller.gameObject.SetActive(true);
        var cell = Build<UIShopOfferwallCell>();
        Assert.True(cell.btnOpen.interactable);
        cell.OnBtnOpen();
        Frames(3);
        // The amounts are strings here and ints in the other offerwall test; the credit is read
        // from either.
        IronSourceEvents.RaiseOfferwallAdCredited(new Dictionary<string, object> { { "credits", "30" }, { "totalCredits", "30" } });
        Assert.Equal(30, Collect());
        NoErrors();
    }

    [Fact]
    public void VideoShipRewardsHCOrSCByTheRoll()
    {
        Play();
        VideoReady(() => Game.adManager.CanShowVideo());
        var prefab = Prefab<DlgSpaceObjVideo>();
        prefab.prefabAlertAddCurrency = Prefab<AlertAddCurrency>().gameObject;
        // A probability of 1 makes the dialog choose HC; -1 below makes it choose SC.
        Global.VIDEO_REWARD_HC_PROB = 1;
        double taps = Game.statistic.countTapVideoShip;
        var dlg = (DlgSpaceObjVideo)UI.ShowDialog(prefab.gameObject);
        Frames(1);
        Assert.Equal("+" + Util.FormatMoney(Global.VIDEO_REWARD_HC_COUNT), dlg.textAmount.text);
        dlg.OnBtnWatch();
        Assert.Equal(Global.VIDEO_REWARD_HC_COUNT, Collect());
        Assert.Equal(taps + 1, Game.statistic.countTapVideoShip);

        VideoReady(() => Game.adManager.CanShowVideo());
        Global.VIDEO_REWARD_HC_PROB = -1;
        dlg = (DlgSpaceObjVideo)UI.ShowDialog(prefab.gameObject);
        Frames(1);
        // The SC reward is the ship's earnings over VIDEO_REWARD_SC_TIME without skills; it is
        // compared to 6 decimal places.
        double sc = Game.ship.CalcMoneyWithoutSkill(Global.VIDEO_REWARD_SC_TIME);
        Assert.True(sc > 0);
        Assert.Equal("+" + Util.FormatMoney(sc), dlg.textAmount.text);
        dlg.OnBtnWatch();
        Assert.Equal(sc, Collect(Player.Currency.SC), 6);
        NoErrors();
    }

    [Fact]
    public void ADManagerLoadsTheConfiguredAdsShowsAndReloadsThem()
    {
        Boot();
        var ads = Game.adManager;
        // The unit ids come from the test configuration loaded by Boot.
        Assert.Equal("banner-test", ads.bannerUnitId);
        Assert.Equal("interstitial-test", ads.interstitialUnitId);
        Assert.Equal("reward-test", ads.videoUnitId);
        VideoReady(() => ads.CanShowVideo());
        bool? rewarded = null, second = null;
        ads.ShowVideo(r => rewarded = r);
        // A second request while one video is showing gets no answer at all, so second stays null.
        ads.ShowVideo(r => second = r);
        Assert.True(RunUntil(() => rewarded != null));
        Assert.True(rewarded);
        Assert.Null(second);
        Assert.True(RunUntil(() => ads.CanShowVideo()));

        // An interstitial shows once one is loaded; after a few frames another is loaded and can
        // be shown again.
        Assert.True(RunUntil(() => ads.ShowInterstitial()));
        Frames(3);
        Assert.True(ads.ShowInterstitial());
        NoErrors();
    }

    [Fact]
    public void StoreAnswersAnErrorWhenNotInitialisedOrTheProductIsUnknown()
    {
        Play();
        string error = null;
        bool? restored = null;
        // A ShopSystem added by hand is never initialised, so a buy answers with an error and a
        // restore answers false.
        var store = new GameObject("store").AddComponent<ShopSystem>();
        store.BuyProduct(Game.shopSys.shopListItems[0], (item, e) => error = e);
        Assert.Equal("Store not initialized", error);
        store.RestoreTransactions(r => restored = r);
        Assert.False(restored);
        // An id the store does not know is named in the error text.
        Game.shopSys.BuyProduct(new SDShopItem { iapID = "escape.unknown" }, (item, e) => error = e);
        Assert.Equal("Product not available: escape.unknown", error);
    }

    [Fact]
    public void BeginnerPackOfASavePastItsPlanetStartsWithoutTheDialogAndEndsAfterItsHours()
    {
        Play();
        while (Game.ship.currentTarget.id <= Global.BEGINNER_PACK_PLANET + 1) Game.ship.AheadToNextTarget();
        var pack = Build<BeginnerPackController>();
        pack.prefabBeginnerPack = Prefab<DlgBeginnerPack>().gameObject;
        Frames(100);
        Assert.True(pack.IsPackShowing);
        Assert.Empty(Open<DlgBeginnerPack>());
        // The pack starts running without opening its dialog, and it is not marked as shown.
        Assert.False(pack.HaveShowedPack);

        UI.ShowDialog(pack.prefabBeginnerPack);
        Frames(1);
        // Moving the start back by the pack's full length ends the pack, closes the open dialog
        // and marks it as shown.
        pack.PackStartTime = DateTime.UtcNow.AddHours(-Global.BEGINNER_PACK_TIME);
        Frames(50);
        Assert.Empty(Open<DlgBeginnerPack>());
        Assert.False(pack.IsPackShowing);
        Assert.True(pack.HaveShowedPack);
        NoErrors();
    }

    [Fact]
    public void PowerupPackWaitsForTheBeginnerPackAndARecordedPurchaseGivesOnlyTheSkill()
    {
        Play();
        var beginner = Build<BeginnerPackController>();
        beginner.HaveStartShowPack = true;
        // While the beginner pack is running, the powerup pack does not start.
        beginner.PackStartTime = DateTime.UtcNow;
        var pack = Build<PowerupPackController>();
        pack.prefabPowerupPack = Prefab<DlgPowerupPack>().gameObject;
        Frames(100);
        Assert.False(pack.HaveStartShowPack);
        beginner.PackStartTime = DateTime.UtcNow.AddHours(-Global.BEGINNER_PACK_TIME);
        // It starts between 85 and 95 frames after the beginner pack ended, not on the first
        // frame.
        Frames(85, 1);
        Assert.False(pack.HaveStartShowPack);
        Frames(10, 1);
        Assert.True(pack.IsPackShowing);

        FakeStore.ApproveNextPurchase = true;
        // The purchase is recorded first, so buying from the dialog grants only the skill, adds no
        // HC and reports that the item was already bought.
        Game.shopSys.BuyProduct(Game.shopDataManager.PowerupPack(), null);
        pack.ShowDlgPowerupPack();
        Frames(1);
        double hc = Game.player.HC;
        Open<DlgPowerupPack>().Single().OnBtnBuy();
        Frames(1);
        Assert.True(Game.goSkillRunner.SkillGoldFinger.CanUsed);
        Assert.Equal(hc, Game.player.HC);
        Assert.True(Shown("TEXT_SHOP_IAP_BOUGHT"));
        Assert.Empty(Open<DlgPowerupPack>());
        // Once the pack is bought, asking to show it opens nothing.
        pack.ShowDlgPowerupPack();
        Frames(1);
        Assert.Empty(Open<DlgPowerupPack>());
        NoErrors();
    }

    [Fact]
    public void ShopTimeShiftIsOnlyCastInAStraightFlight()
    {
        Play();
        var skill = Game.goSkillRunner.GetSkillByKey("SK_SHOP_TIMESHIFT");
        var cell = Build<UIShopSkillCell>();
        cell.BindData(skill);
        Game.player.AddCurrency(Player.Currency.HC, skill.Cost());
        double hc = Game.player.HC;
        // While stopped, the buy neither casts nor charges; in straight flight it does both.
        Game.ship.status = Ship.State.Stopped;
        cell.OnBtnBuy();
        Assert.Equal(GOSkill.State.Ready, skill.state);
        Assert.Equal(hc, Game.player.HC);
        Game.ship.status = Ship.State.Straight;
        cell.OnBtnBuy();
        Assert.Equal(GOSkill.State.Casting, skill.state);
        Assert.Equal(hc - skill.Cost(), Game.player.HC);
    }

    [Fact]
    public void AdBoostEndsWhenItsTimeRunsOutAndAVideoAddsToARunningBoost()
    {
        Play();
        double money = Game.ship.CalcMoney(1);
        // The finish time is 2 seconds ahead in UTC, so the boost is active at first and then runs
        // out on its own.
        ObscuredPrefs.SetLong(AdBoostController.KeyAdBoostFinishTime, DateTime.UtcNow.AddSeconds(2).ToBinary());
        var boost = Build<AdBoostController>();
        Frames(50);
        Assert.Equal(AdBoostController.AdBoostValue * money, Game.ship.CalcMoney(1));
        Assert.True(RunUntil(() => Game.ship.CalcMoney(1) == money, 5));

        // A video after the boost has ended counts from now, giving AddHoursPerAd; a second one
        // adds to the boost that is running.
        boost.WatchAdSuccess();
        Assert.InRange(boost.RemaindTime.TotalHours, AdBoostController.AddHoursPerAd - 0.01, AdBoostController.AddHoursPerAd);
        boost.WatchAdSuccess();
        Assert.InRange(boost.RemaindTime.TotalHours, 2 * AdBoostController.AddHoursPerAd - 0.01, 2 * AdBoostController.AddHoursPerAd);
        Assert.Equal(AdBoostController.AdBoostValue * money, Game.ship.CalcMoney(1));
    }

    [Fact]
    public void OfferwallCreditWithoutAnAmountGivesTheRiseInTheTotalAndNothingWhenItHasNotRisen()
    {
        Play();
        var controller = Build<IronSourceController>();
        controller.prefabAlertAddCurrency = Prefab<AlertAddCurrency>().gameObject;
        IronSourceEvents.RaiseOfferwallAdCredited(new Dictionary<string, object> { { "credits", 30 }, { "totalCredits", 30 } });
        Assert.Equal(30, Collect());
        Frames(1);
        // With no credits field, the amount is the rise in totalCredits: 50 - 30 = 20.
        IronSourceEvents.RaiseOfferwallAdCredited(new Dictionary<string, object> { { "totalCredits", 50 } });
        Assert.Equal(20, Collect());
        Frames(1);
        // Zero credits with an unchanged total opens no alert.
        IronSourceEvents.RaiseOfferwallAdCredited(new Dictionary<string, object> { { "credits", 0 }, { "totalCredits", 50 } });
        Frames(1);
        Assert.Empty(Open<AlertAddCurrency>());
    }

    [Fact]
    public void ShowVideoAnswersNoRewardAtOnceWithoutAUnitOrALoadedVideo()
    {
        Boot();
        bool? result = null;
        // An ADManager without a unit id answers false at once, without waiting a frame.
        new GameObject("ads").AddComponent<ADManager>().ShowVideo(r => result = r);
        Assert.False(result);

        var ads = Game.adManager;
        VideoReady(() => ads.CanShowVideo());
        result = null;
        ads.ShowVideo(r => result = r);
        Assert.True(RunUntil(() => result != null));
        Frames(2); // the SDK's close, after the reward, is taken too: idle, nothing loaded
        Assert.False(ads.CanShowVideo());
        result = null;
        ads.ShowVideo(r => result = r);
        // After a show nothing is loaded, so the answer is false at once; a new video loads
        // afterwards.
        Assert.False(result);
        Assert.True(RunUntil(() => ads.CanShowVideo()));
    }
}
