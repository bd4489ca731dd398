/*
 * Button that restores store purchases and, if the powerup pack turns out to be owned, activates
 * the gold-finger skill and announces the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;
using Game = Escape.Game;

[RequireComponent(typeof (Button))]
public class IAPRestoreButton : UnityEngine.MonoBehaviour {

	private Button button;

	public Text text;
	void Awake(){
		button = GetComponent<Button> ();
		button.onClick.AddListener (OnBtnClick);
	}

	void Start(){
		SDShopItem powerupPack = Game.shopDataManager.PowerupPack ();
		// Enabled only when the shop system reports the pack as bought; the label colour copies
		// the button's disabled or normal colour.
		button.interactable = Game.shopSys.HaveBoughtItem (powerupPack);
		text.color = !button.interactable ? 
			button.colors.disabledColor: button.colors.normalColor;
	}

	private void OnBtnClick(){
		Dialog indicator = UI.ShowIndicator ();
		Game.shopSys.RestoreTransactions ((result) => {
			// The indicator closes whatever the outcome; the result value is never examined.
			indicator.Close ();
			SDShopItem powerupPack = Game.shopDataManager.PowerupPack ();
			if(Game.shopSys.HaveBoughtItem (powerupPack)){
				Game.goSkillRunner.ActiveSkillGoldFinger ();
				NotificationCenter.PostEvent ("Notify_BuyPowerupPackSuccess", powerupPack);
				UI.ShowAlert(L10N.T ("TEXT_SHOP_IAP_RECOVER"));
			}
		});
	}
}
