/*
 * Runs the alien market: three fixed offers plus a random pack, all paid in HC. OnStart reads the
 * market entries with IDs 1 to 4 for prices and binds the three offer cells to the system's
 * current aliens. Update counts down to the next automatic refresh and triggers it when due. A
 * purchase charges HC, grants the aliens, shows them through the loot manager and, for a fixed
 * offer, asks the system to replace that slot; the resulting refresh notification rebinds only
 * that cell. If HC falls short, a top-up dialog opens for the shortfall.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrideRia;
using System;

public class DlgAlienMarket : Dialog {
    public LootManager lootManager;
    public UIAlienMarketSingleCell singleCell1;
    public UIAlienMarketSingleCell singleCell2;
    public UIAlienMarketSingleCell singleCell3;
    public Text textPrice1;
    public Text textPrice2;
    public Text textPrice3;
    public Text textPriceRandom;

    public Text textDuration;
    public GameObject prefabHCNotEnough;
    private SDAlienMarket _alienMarket1;
    private SDAlienMarket _alienMarket2;
    private SDAlienMarket _alienMarket3;
    private SDAlienMarket _alienMarketRandom;
    private DateTime     _dateAutoRefresh;

    public override void OnAwake() {
        base.OnAwake();

        NotificationCenter.AddEventListener(AlienMarketSystem.Notify_AlienMarketRefreshed, this, OnNotifyAlienMarketRefreshed);
        // The refresh time is stored as a binary DateTime value and cached here so UpdateDuration
        // can compare against it every frame.
        this._dateAutoRefresh = DateTime.FromBinary(Escape.Game.alienMarketSys.nextAutoRefreshTime);
    }

    void OnDestroy() {
        NotificationCenter.RemoveEventListener(AlienMarketSystem.Notify_AlienMarketRefreshed, this);
    }

    public override void OnStart() {
        base.OnStart();
        // IDs 1 to 3 are the fixed offers and ID 4 is the random pack; their costs feed both the
        // price labels and the purchase handlers.
        _alienMarket1 = Escape.Game.alienMarketManager.GetObjectByID(1);
        _alienMarket2 = Escape.Game.alienMarketManager.GetObjectByID(2);
        _alienMarket3 = Escape.Game.alienMarketManager.GetObjectByID(3);
        _alienMarketRandom = Escape.Game.alienMarketManager.GetObjectByID(4);
        singleCell1.BindData(Escape.Game.alienMarketSys.Alien1);
        singleCell2.BindData(Escape.Game.alienMarketSys.Alien2);
        singleCell3.BindData(Escape.Game.alienMarketSys.Alien3);
        textPrice1.text = _alienMarket1.cost.ToString();
        textPrice2.text = _alienMarket2.cost.ToString();
        textPrice3.text = _alienMarket3.cost.ToString();
        textPriceRandom.text = _alienMarketRandom.cost.ToString();
    }

    public override void Close() {
        base.Close();
    }

    public void Update() {
        UpdateDuration();
    }

    private void UpdateDuration() {
        // Once the deadline is reached, the market refreshes and the next deadline is reloaded;
        // without reloading it, the refresh would fire again every frame.
        if (this._dateAutoRefresh.CompareTo(DateTime.Now) <= 0) {
            Escape.Game.alienMarketSys.AutoRefreshMarket();
            this._dateAutoRefresh = DateTime.FromBinary(Escape.Game.alienMarketSys.nextAutoRefreshTime);
        }
        // Shows the seconds left until the cached deadline; a deadline 90 seconds away, for
        // example, passes 90.0 to FormatTime.
        textDuration.text = Util.FormatTime(this._dateAutoRefresh.Subtract(DateTime.Now).TotalSeconds);
    }

    public void OnNotifyAlienMarketRefreshed(object obj) {
        // The payload is the slot index 0 to 2; any other value matches no case and leaves every
        // cell unchanged.
        int selectIndex = (int)obj;
        switch (selectIndex) {
            case 0:
                singleCell1.BindData(Escape.Game.alienMarketSys.Alien1);
                break;
            case 1:
                singleCell2.BindData(Escape.Game.alienMarketSys.Alien2);
                break;
            case 2:
                singleCell3.BindData(Escape.Game.alienMarketSys.Alien3);
                break;
        }
    }

    public void OnBtnBuyLevel1() {
        // Ignored while loot is being presented, so a second purchase cannot start on top of it.
        if (lootManager.LootIsShowing) {
            return;
        }
        // The alien is granted and shown only when Cost succeeds; RefreshAlienByIndex runs last,
        // after alienID1 and Alien1 have been used for the grant and the loot list.
        if (Escape.Game.player.Cost(Player.Currency.HC, _alienMarket1.cost, LogSource.MKT, Escape.Game.alienMarketSys.alienID1)) {
            Escape.Game.alienSys.FindNewAlien(Escape.Game.alienMarketSys.alienID1, LogSource.MKT);
            List<SDAlien> rewardAliens = new List<SDAlien>();
            rewardAliens.Add(Escape.Game.alienMarketSys.Alien1);
            LootManager.parameter = new LootManager.Parameter(0, 0, rewardAliens);
            lootManager.ShowNextLoot();
            Escape.Game.alienMarketSys.RefreshAlienByIndex(0);
        }
        else {
            // The amount requested is cost minus current HC: a cost of 50 with 30 HC asks for 20.
            this.ShowHCNotEnough(_alienMarket1.cost - Escape.Game.player.HC);
        }
    }

    /// <summary>
    /// Same flow as OnBtnBuyLevel1, using the second offer and slot index 1.
    /// </summary>
    public void OnBtnBuyLevel2() {
        if (lootManager.LootIsShowing) {
            return;
        }
        if (Escape.Game.player.Cost(Player.Currency.HC, _alienMarket2.cost, LogSource.MKT, Escape.Game.alienMarketSys.alienID2)) {
            Escape.Game.alienSys.FindNewAlien(Escape.Game.alienMarketSys.alienID2, LogSource.MKT);
            List<SDAlien> rewardAliens = new List<SDAlien>();
            rewardAliens.Add(Escape.Game.alienMarketSys.Alien2);
            LootManager.parameter = new LootManager.Parameter(0, 0, rewardAliens);
            lootManager.ShowNextLoot();
            Escape.Game.alienMarketSys.RefreshAlienByIndex(1);
        }
        else {
            this.ShowHCNotEnough(_alienMarket2.cost - Escape.Game.player.HC);
        }
    }

    /// <summary>
    /// Same flow as OnBtnBuyLevel1, using the third offer and slot index 2.
    /// </summary>
    public void OnBtnBuyLevel3() {
        if (lootManager.LootIsShowing) {
            return;
        }
        if (Escape.Game.player.Cost(Player.Currency.HC, _alienMarket3.cost, LogSource.MKT, Escape.Game.alienMarketSys.alienID3)) {
            Escape.Game.alienSys.FindNewAlien(Escape.Game.alienMarketSys.alienID3, LogSource.MKT);
            List<SDAlien> rewardAliens = new List<SDAlien>();
            rewardAliens.Add(Escape.Game.alienMarketSys.Alien3);
            LootManager.parameter = new LootManager.Parameter(0, 0, rewardAliens);
            lootManager.ShowNextLoot();
            Escape.Game.alienMarketSys.RefreshAlienByIndex(2);
        }
        else {
            this.ShowHCNotEnough(_alienMarket3.cost - Escape.Game.player.HC);
        }
    }

    public void OnBtnBuyLevelRandom() {
        if (lootManager.LootIsShowing) {
            return;
        }
        // The random pack logs ID 0, draws its aliens from the entry's Loot, grants each one and
        // shows them all together; no slot is refreshed.
        if (Escape.Game.player.Cost(Player.Currency.HC, _alienMarketRandom.cost, LogSource.MKT, 0)) {
            List<SDAlien> rewardAliens = _alienMarketRandom.Loot.LootAliens();
            foreach (SDAlien alien in rewardAliens) {
                Escape.Game.alienSys.FindNewAlien(alien.id, LogSource.MKT);
            }
            LootManager.parameter = new LootManager.Parameter(0, 0, rewardAliens);
            lootManager.ShowNextLoot();
        }
        else {
            this.ShowHCNotEnough(_alienMarketRandom.cost - Escape.Game.player.HC);
        }
    }

    /// <summary>
    /// Opens the top-up dialog bound to the shop item that GetShopNearlyItemByHC picks for the
    /// missing amount.
    /// </summary>
    private void ShowHCNotEnough(double needAmount) {
        DlgNotEnoughDM tipsView = (DlgNotEnoughDM)UI.ShowDialog(prefabHCNotEnough);
        tipsView.BindData(Escape.Game.shopDataManager.GetShopNearlyItemByHC(needAmount));
    }
}
