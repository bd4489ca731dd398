/*
 * Shop row that grants free HC for watching a rewarded video, with a cooldown measured from the
 * last successful watch. The last-watch time is loaded on enable and saved whenever it is set. It
 * is polled every half second to choose between the cooldown, unavailable and ready states.
 */
using UnityEngine;
using BrideRia;
using System;
using UnityEngine.UI;

public class UIShopVideoCell : BrideRia.MonoBehaviour {

	public const string KeyShopLastWatchAD = "KeyShopLastWatchAD";

	public Text textDesc;

	public Button btnWatch;

	public GameObject prefabAlertAddCurrency;

	public DateTime LastWatchTime{
		get{ 
			return DateTime.FromBinary (_lastWatchTime);
		}
		set{ 
			_lastWatchTime = value.ToBinary ();
			ObscuredPrefs.SetLong (KeyShopLastWatchAD, _lastWatchTime);
		}
	}

	private long _lastWatchTime = -1;


	#region MonoController

	void OnEnable(){
		L10N.Instance.ActionOnLanguageChanged += this.OnLanguageChanged;

		// Without a stored value, the default is one full cooldown ago, so the first video is
		// available at once.
		_lastWatchTime = ObscuredPrefs.GetLong (KeyShopLastWatchAD, DateTime.Now.Subtract (TimeSpan.FromSeconds (Global.FREE_DM_COOLDOWN)).ToBinary ());
		InvokeRepeating ("RefreshUI", 0, .5f);
	}

	void OnDisable(){
		L10N.Instance.ActionOnLanguageChanged -= this.OnLanguageChanged;

		CancelInvoke ("RefreshUI");
	}
	#endregion

	#region Protected function internal use
	private void RefreshUI(){
		if (IsCDing ()) {
			// Seconds still left: the cooldown minus the time since the last watch.
			double cdRemaind = Global.FREE_DM_COOLDOWN - DateTime.Now.Subtract (LastWatchTime).TotalSeconds;
			textDesc.text = string.Format (L10N.T ("TEXT_SHOP_VIDEO_CD"), cdRemaind % 60, cdRemaind / 60);
			this.btnWatch.interactable = false;
		} else if (!Game.adManager.CanShowVideo ()) {
			textDesc.text = L10N.T ("TEXT_SHOP_VIDEO_NA");
			this.btnWatch.interactable = false;
		} else {
			textDesc.text = L10N.T ("TEXT_SHOP_VIDEO_DESC");
			this.btnWatch.interactable = true;
		}
	}

	private bool IsCDing(){
		TimeSpan span = DateTime.Now.Subtract (LastWatchTime);
		return span.TotalSeconds < Global.FREE_DM_COOLDOWN;
	}
	#endregion

	#region UI CallBack function
	public void OnBtnWatch(){
		// Repeats the checks from RefreshUI, because the button state can lag by up to half a
		// second.
		if (IsCDing () || !Game.adManager.CanShowVideo ()) {
			return;
		}
		var indicator = UI.ShowIndicator ();
		Game.audioManager.PauseMusic ();
		Game.adManager.ShowVideo ((success) => {
			Game.audioManager.UnPauseMusic ();
			if(indicator){
				indicator.Close();
			}

			if(success){
				AlertAddCurrency.SetParameter(Player.Currency.HC, Global.FREE_DM_COUNT, LogSource.AD);
				UI.ShowDialog(prefabAlertAddCurrency);
				// The cooldown starts only after a successful video; an unsuccessful one leaves
				// the time unchanged.
				LastWatchTime = DateTime.Now;
			}
		});
	}

	public void OnLanguageChanged(){
		this.RefreshUI ();
	}
	#endregion
}
