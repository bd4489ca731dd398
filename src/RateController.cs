/*
 * Listens, while enabled, for GOPlanet's leave-animation notice, waits three seconds, then asks
 * BrideRia.Game.rateManager to prompt for a rating under the id rule below.
 */
using System.Collections;
using UnityEngine;
using BrideRia;

public class RateController : UnityEngine.MonoBehaviour {
	
	private void OnEnable() {
		NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this, OnNotifyShipLeavePlanet);
	}
	
	private void OnDisable() {
		NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this);
	}
	
	public void OnNotifyShipLeavePlanet(object obj) {
		StartCoroutine(TryShowRate(3));
	}
		
	IEnumerator TryShowRate(float delay) {
		yield return new WaitForSeconds(delay);
		
		int delta = Escape.Game.ship.currentTarget.id - Global.RATING_MIN_PLANET;
		// With defaults 6 and 9: target id 7 prompts, while ids 6 and 10 do not.
		if (delta > 0 && Escape.Game.ship.currentTarget.id != Global.BEGINNER_PACK_PLANET + 1) {
			BrideRia.Game.rateManager.TryPromptRate();
		}
	}
}
