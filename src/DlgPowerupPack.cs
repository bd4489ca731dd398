/*
 * Sells a powerup pack. OnStart takes the pack's shop item, fills the HC amount and price, and
 * refreshes the remaining-time text every second. Buying either just closes because the controller
 * already marks the pack bought, re-grants the effect for a purchase the shop already records, or
 * restores transactions and then buys. Both granting paths start the gold finger skill and post
 * Notify_BuyPowerupPackSuccess with the shop item.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgPowerupPack : Dialog
{
    public const string Notify_BuyPowerupPackSuccess = "Notify_BuyPowerupPackSuccess";

    private SDShopItem shopItem;
    public Text textHCAmount;
    public Text textPrice;
    public Text textLeftTime;

    public GameObject prefabTips;

    public override void OnStart()
    {
        base.OnStart();

        shopItem = Escape.Game.shopDataManager.PowerupPack();

        SetupText();
        // Runs once at once and then every second, looked up by method name, so renaming
        // UpdateLeftTimeText stops the countdown without an error.
        InvokeRepeating("UpdateLeftTimeText", 0, 1);
    }

    private void SetupText()
    {
        textHCAmount.text = string.Format(L10N.T("TEXT_IAP_NAME"), shopItem.count);
        textPrice.text = shopItem.DisplayPrice;
    }

    private void UpdateLeftTimeText()
    {
        textLeftTime.text = string.Format(L10N.T("BEGINNER_PACK_LEFT_TIME"), Util.FormatTime(MonoSingleton<PowerupPackController>.instance.RemainTime));
        // The text hides once the remaining time is 0 or less.
        textLeftTime.enabled = MonoSingleton<PowerupPackController>.instance.RemainTime > 0;
    }

    public void OnBtnBuy()
    {
        if (MonoSingleton<PowerupPackController>.instance.HaveBoughtPack)
        {
            Close();
        }
        else
        {
            // A purchase the shop already records re-grants the skill but adds no HC again.
            if (Escape.Game.shopSys.HaveBoughtItem(this.shopItem))
            {
                Escape.Game.goSkillRunner.ActiveSkillGoldFinger();
                NotificationCenter.PostEvent(Notify_BuyPowerupPackSuccess, this.shopItem);
                UI.ShowAlert(L10N.T("TEXT_SHOP_IAP_BOUGHT"));
                Close();
            }
            else
            {
                var indicator = UI.ShowIndicator();
                // The purchase starts whatever the restore reports, because the success flag is
                // not read.
                Escape.Game.shopSys.RestoreTransactions((bool success) =>
                {
                    Escape.Game.shopSys.BuyProduct(shopItem, (SDShopItem item, string result) =>
                    {
                        // The indicator is closed only here, once the purchase answers.
                        indicator.Close();
                        if (string.IsNullOrEmpty(result))
                        {
                            Escape.Game.player.AddCurrency(Player.Currency.HC, item.count, LogSource.IAP, item.id);
                            Escape.Game.goSkillRunner.ActiveSkillGoldFinger();
                            CurrencyDisplay.ShowFlyingCurrency(Player.Currency.HC, item.count, textPrice.transform.parent.position, 20, -1);
                            NotificationCenter.PostEvent(Notify_BuyPowerupPackSuccess, this.shopItem);
                            UI.ShowDialog(prefabTips);
                            Close();
                        }
                        else
                        {
                            UI.ShowTips(L10N.T("TEXT_PURCHASE_FAILED"));
                        }
                    });
                });
            }
        }
    }
}
