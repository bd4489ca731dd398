/*
 * Offers to pay HC to start a skill right away. BindData must be given the skill before the buy
 * button is used. Buying either starts the skill and closes the dialog, or opens the top-up dialog
 * for the shortfall.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgClearSkillCD : Dialog {
    private GOSkill goSkill;
    public Image imgIcon;
    public Text textName;
    public Text textDesc;
    public Text textPrice;
    public GameObject prefabHCNotEnough;

    public override void OnStart() {
        base.OnStart();
    }

    public void BindData(GOSkill item) {
        goSkill = item;
        imgIcon.sprite = SpriteHelper.SpriteForShopSkill(goSkill.sdSkill.image);
        textName.text = goSkill.Name;
        textDesc.text = goSkill.Desc;
        textPrice.text = Util.FormatMoney(goSkill.Cost());
    }

    public void OnBtnBuy() {
        if (Escape.Game.player.Cost(Player.Currency.HC, goSkill.Cost(), LogSource.SKL, goSkill.mdSkill.id)) {
            goSkill.BeginSkill();
            Close();
        }
        else {
            // A cost of 120 with 45 HC, for example, requests 75 more.
            double needMoreAmount = goSkill.Cost() - Escape.Game.player.HC;
            DlgNotEnoughDM dlg = (DlgNotEnoughDM)UI.ShowDialog(prefabHCNotEnough);
            dlg.BindData(Escape.Game.shopDataManager.GetShopNearlyItemByHC(needMoreAmount));
        }
    }
}
