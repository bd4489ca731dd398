/*
 * Offers one shop item when the player lacks currency. BindData must be called first with a
 * non-null item; it fills the icon, name, description and price. The buy button purchases that
 * item, and on success credits its HC count, plays the flying-currency effect and closes.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class DlgNotEnoughDM : Dialog
{
    private SDShopItem shopItem = null;

    public Image imgIcon;
    public Text textName;
    public Text textDesc;
    public Text textPrice;

    public override void OnStart()
    {
        base.OnStart();
    }

    public void BindData(SDShopItem item)
    {
        this.shopItem = item;
        this.imgIcon.sprite = shopItem.SprIcon;
        this.textName.text = shopItem.Name;
        this.textDesc.text = shopItem.Desc;
        this.textPrice.text = shopItem.DisplayPrice;
    }

    public void OnBtnBuy()
    {
        // An unbound dialog ignores the buy tap.
        if (this.shopItem == null)
        {
            return;
        }

        var indicator = UI.ShowIndicator();
        Escape.Game.shopSys.BuyProduct(shopItem, (SDShopItem item, string result) =>
        {
            indicator.Close();
            // A null or empty result means success; any other string is a failure, and the dialog
            // stays open behind the tip.
            if (string.IsNullOrEmpty(result))
            {
                Escape.Game.player.AddCurrency(Player.Currency.HC, item.count, LogSource.IAP, item.id);
                CurrencyDisplay.ShowFlyingCurrency(Player.Currency.HC, item.count, textPrice.transform.parent.position, 20, -1);
                Close();
            }
            else
            {
                UI.ShowTips(L10N.T("TEXT_PURCHASE_FAILED"));
            }
        });
    }
}
