/*
 * Shop row for the ad boost. While enabled, it polls AdBoostController every half second to show
 * the remaining time and a watch count. A successful video extends the boost.
 */
using UnityEngine;
using BrideRia;
using System;
using UnityEngine.UI;

public class UIShopAdBoostCell : BrideRia.MonoBehaviour {

	public Text textName;

	public Text textDesc;

	public Text textBtn;

	public Button btnWatch;

	#region MonoController
	void OnEnable(){
		L10N.Instance.ActionOnLanguageChanged += this.OnLanguageChanged;
		InvokeRepeating ("RefreshUI", 0f, .5f);
	}

	void OnDisable(){
		L10N.Instance.ActionOnLanguageChanged -= this.OnLanguageChanged;
		CancelInvoke ("RefreshUI");
	}
	#endregion

	#region Protected function internal use
	private void RefreshUI(){
		TimeSpan remaind = AdBoostController.instance.RemaindTime;
		int count = 0;
		if (remaind.TotalHours <= 0) {
			this.textName.text = L10N.T("TEXT_SHOP_QB_NAME");
			this.textDesc.text = L10N.T("TEXT_SHOP_QB_DESC");
		} else if (remaind.TotalHours < 20) {
			this.textName.text = L10N.T ("TEXT_SHOP_QB_NAME_WIP");
			this.textDesc.text = string.Format (L10N.T ("TEXT_SHOP_QB_DESC_WIP"), remaind.Hours, remaind.Minutes, remaind.Seconds);
			// Count estimates the ads already stacked: 9.5 hours left gives 9/4 + 1 = 3. At 20
			// hours or more it is set to the maximum of 6, which disables the button.
			count = (int)remaind.TotalHours / AdBoostController.AddHoursPerAd + 1;
		} else {
			this.textName.text = L10N.T ("TEXT_SHOP_QB_NAME");
			this.textDesc.text = string.Format (L10N.T ("TEXT_SHOP_QB_DESC_WIP"), remaind.Hours, remaind.Minutes, remaind.Seconds);
			count = AdBoostController.MaxWatchTimes;
		}

		this.textBtn.text = string.Format (L10N.T ("TEXT_SHOP_QB_BUTTON"), count);

		this.btnWatch.interactable = count < AdBoostController.MaxWatchTimes && Game.adManager.CanShowVideo ();
	}
	#endregion


	#region UI CallBack function
	public void OnBtnWatch(){
		// A guard on top of the disabled button: no video when more than 20 hours remain.
		if (AdBoostController.instance.RemaindTime.TotalHours > 20) {
			return;
		}

		if (!Game.adManager.CanShowVideo ()) {
			return;
		}

		var indicator = UI.ShowIndicator ();
		Game.audioManager.PauseMusic ();
		// Music resumes and the indicator closes whatever the outcome; only a success extends the
		// boost.
		Game.adManager.ShowVideo ((success) => {
			Game.audioManager.UnPauseMusic ();
			if (indicator) {
				indicator.Close ();
			}

			if (success) {
				AdBoostController.instance.WatchAdSuccess();
			}
		});
	}

	public void OnLanguageChanged(){
		this.RefreshUI ();
	}
	#endregion
}
