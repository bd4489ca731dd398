/*
 * Presents the beginner pack offer: an alien plus a fixed HC amount, sold as a store product.
 * OnStart fills in the texts and starts a once-per-second countdown read from
 * BeginnerPackController, and the dialog closes when the time runs out. Buying shows an indicator
 * and calls the shop system. On success it grants the HC and the alien, marks the pack bought and
 * plays the flying-currency effect; on failure it shows a tip.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgBeginnerPack : Dialog {
    private SDShopItem shopItem;
    public Text textAlienName0;
    public Text textAlienName1;
    public Text textAlienDesc0;
    public Text textAlienDesc1;
    public Text textHCAmount;
    public Text textPrice;
    public Text textLeftTime;
    
    public override void OnStart() {
        base.OnStart();
        SetupText();
        // A start delay of 0 fills the label immediately, then refreshes it every second.
        InvokeRepeating("UpdateLeftTimeText", 0.0f, 1.0f);
    }

    private void SetupText() {
        SDAlien alien = Escape.Game.alienDataManager.GetObjectByID(Global.BEGINNER_PACK_ALIEN);
        textAlienName0.text         = alien.Name;
        textAlienName1.text         = alien.Name;
        textAlienDesc0.text         = alien.DescFunc;
        textAlienDesc1.text         = alien.DescFunc;
        // The localized TEXT_IAP_NAME string is a format string that takes the HC amount as its
        // argument.
        textHCAmount.text           = string.Format(L10N.T("TEXT_IAP_NAME"), Global.BEGINNER_PACK_HC);
        shopItem = Escape.Game.shopDataManager.BeginenrPack();
        textPrice.text              = shopItem.DisplayPrice;
    }

    private void UpdateLeftTimeText() {
        textLeftTime.text = string.Format(L10N.T("BEGINNER_PACK_LEFT_TIME"), Util.FormatTime(MonoSingleton<BeginnerPackController>.instance.RemainTime));
        // Checked after the label update, so the final 0 is shown before the dialog closes.
        if (MonoSingleton<BeginnerPackController>.instance.RemainTime <= 0) {
            Close();
        }
    }

    public void OnBtnBuy() {
        // If the pack is already owned, the dialog just closes instead of starting another
        // purchase.
        if (MonoSingleton<BeginnerPackController>.instance.HaveBoughtPack) {
            Close();
            return;
        }
        Dialog indicator = UI.ShowIndicator();
        Escape.Game.shopSys.BuyProduct(shopItem, (item, result) => {
            indicator.Close();
            // A null or empty result string counts as success; anything else is treated as a
            // failure.
            if (string.IsNullOrEmpty(result)) {
                Escape.Game.player.AddCurrency(Player.Currency.HC, Global.BEGINNER_PACK_HC, LogSource.IAP, item.id);
                Escape.Game.alienSys.FindNewAlien(Global.BEGINNER_PACK_ALIEN, LogSource.IAP);
                MonoSingleton<BeginnerPackController>.instance.HaveBoughtPack = true;
                Close();
                CurrencyDisplay.ShowFlyingCurrency(Player.Currency.HC, Global.BEGINNER_PACK_HC, textPrice.transform.parent.position);
            }
            else {
                UI.ShowTips(L10N.T("TEXT_PURCHASE_FAILED"));
            }
        });
    }

    public static string NewVersionLink = string.Empty;
}
