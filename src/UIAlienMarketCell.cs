/*
 * One market offer that sells a pack of aliens for hard currency. On start it looks up its market
 * row by marketID and shows the amount and cost. Buying spends the currency, grants every looted
 * alien to the alien system, then hands the loot to the loot manager for the reveal.
 */
using Escape;
using Game = Escape.Game;
using BrideRia;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIAlienMarketCell : BrideRia.MonoBehaviour
{
    private SDAlienMarket alienMarket;
    // The alien_market.csv row this cell sells; 4 is the loot pack.
    public int marketID = 4;
    
    public LootManager lootManager;
    public Image imgIcon;
    public Text textAmount;
    public Text textCost;

    public GameObject prefabInfo;

    public override void OnStart()
    {
        base.OnStart();
        BindAlienMarket(Game.alienMarketManager.GetObjectByID(marketID));
    }

    public void BindAlienMarket(SDAlienMarket am)
    {
        alienMarket = am;
        textAmount.text = "x" + alienMarket.count.ToString();
        textCost.text = alienMarket.cost.ToString();
    }

    public void OnBtnBuy()
    {
        // Cost returns false when the player cannot pay, and then only a not-enough tip is shown.
        if (Game.player.Cost(Player.Currency.HC, alienMarket.cost, LogSource.MKT, alienMarket.id))
        {
            List<SDAlien> loot = alienMarket.Loot.LootAliens();
            foreach(SDAlien a in loot)
            {
                Game.alienSys.FindNewAlien(a.id, LogSource.MKT);
            }
            // The loot list is handed over through the static parameter, which is set before
            // ShowNextLoot is called.
            LootManager.parameter = new LootManager.Parameter(0, 0, loot);
            lootManager.ShowNextLoot();
        }
        else
        {
            UI.ShowTips(L10N.T("TEXT_HC_NOT_ENOUGH"));
        }
    }

}
