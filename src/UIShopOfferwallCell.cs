/*
 * Shop row that opens the ironSource offerwall and keeps its button enabled only while the SDK
 * reports the offerwall as available.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class UIShopOfferwallCell : BrideRia.MonoBehaviour {

	public Button btnOpen;

	#region MonoController
	//--------------Controller ---------------------

	void OnEnable(){
		// Subscribes to availability changes and also reads the current state at once instead of
		// waiting for the next event.
		IronSourceEvents.onOfferwallAvailableEvent += this.OnEventOfferwallAvailabledChanged;
		this.btnOpen.interactable = IronSource.Agent.isOfferwallAvailable ();
	}

	void OnDisable(){
		IronSourceEvents.onOfferwallAvailableEvent -= this.OnEventOfferwallAvailabledChanged;
	}
	#endregion


	#region Protected function internal use
	private void OnEventOfferwallAvailabledChanged(bool available){
		this.btnOpen.interactable = available;
	}
	#endregion

	#region UI Button CallBack Function
	public void OnBtnOpen(){
		if (IronSource.Agent.isOfferwallAvailable ()) {
			IronSource.Agent.showOfferwall ();
		}
	}
	#endregion
}
