/*
 * Shop row for a store item. Ordinary items are bought through the shop system and grant currency,
 * while the powerup pack opens its own dialog instead. A pack row listens for the pack-purchase
 * notification while enabled and calls DestroyGameObject once the gold-finger skill is usable.
 * Language changes redraw the texts.
 */
using UnityEngine;
using BrideRia;
using UnityEngine.UI;
using Game = Escape.Game;

public class UIShopItemCell : BrideRia.MonoBehaviour {

	private SDShopItem shopItem;

	public Image imgIcon;

	public Text textName;

	public Text textDesc;

	public Button btnBuy;

	public Text textCost;

	#region MonoController

	public override void OnAwake(){
		base.OnAwake ();
		L10N.Instance.ActionOnLanguageChanged += this.OnLanguageChanged;
	}

	void OnDestroy(){
		L10N.Instance.ActionOnLanguageChanged -= this.OnLanguageChanged;
	}

	void OnEnable(){
		if(shopItem != null && shopItem.type == SDShopItem.ItemType.PowerupPack){
			NotificationCenter.AddEventListener (DlgPowerupPack.Notify_BuyPowerupPackSuccess, this, this.OnNotifyBuyPowerupPackSuccess);
			// Checks at once, so a row enabled after the pack was already bought goes away
			// immediately.
			OnNotifyBuyPowerupPackSuccess (null);
		}
	}

	void OnDisable(){
		if(shopItem != null && shopItem.type == SDShopItem.ItemType.PowerupPack){
			NotificationCenter.RemoveEventListener (DlgPowerupPack.Notify_BuyPowerupPackSuccess, this);
		}
	}
	#endregion

	#region Protected function internal use

	private void RefreshUI(){
		imgIcon.sprite = shopItem.SprIcon;
		textName.text = shopItem.Name;
		textDesc.text = shopItem.Desc;
		textCost.text = shopItem.DisplayPrice;
	}
	#endregion

	#region Publid function

	public void BindData(SDShopItem item){
		this.shopItem = item;
		this.RefreshUI ();
		// OnEnable ran before the item was set, so an enabled pack row registers here.
		if (isActiveAndEnabled) {
			OnEnable ();
		}
	}
	#endregion

	#region UI CallBack function

	public void OnBtnBuy(){

		if (shopItem.type == SDShopItem.ItemType.PowerupPack) {
			PowerupPackController.instance.ShowDlgPowerupPack ();
		} else {
			var indicator = UI.ShowIndicator ();
			Game.shopSys.BuyProduct (shopItem, (item, result)=>{
				indicator.Close ();
				// An empty result means success: the item's count is added as HC and a
				// flying-currency effect starts at this row.
				if (string.IsNullOrEmpty (result)) {
					Game.player.AddCurrency (Player.Currency.HC, item.count, LogSource.IAP, item.id);
					CurrencyDisplay.ShowFlyingCurrency (Player.Currency.HC, item.count, this.transform.position, 20);
				} else {
					UI.ShowTips (L10N.T ("TEXT_PURCHASE_FAILED"));
				}
			});
		}
	}
	#endregion

	#region Language Change
	public void OnLanguageChanged(){
		this.RefreshUI ();
	}
	#endregion

	#region NotifyFunction
	public void OnNotifyBuyPowerupPackSuccess(object obj){
		// Rows of other item types ignore the notification.
		if (shopItem.type != SDShopItem.ItemType.PowerupPack) {
			return;
		}

		// The row is destroyed only once the gold-finger skill reports it can be used, for example
		// after a purchase or a restore.
		if (Game.goSkillRunner.SkillGoldFinger.CanUsed) {
			DestroyGameObject ();
		}
	}
	#endregion
}
