/*
 * Drives the hard-currency counter panel and spawns flying coins toward the SC or HC counter. Show
 * and Hide share a reference count, so overlapping requests keep the panel in until the last one
 * ends. Show with a duration schedules its own matching decrement. ShowFlyingCurrency splits an
 * amount across at most maxNum coins and hands each coin its share. Target positions are cached in
 * OnStart, so spawning needs OnStart to have run first.
 */
using BrideRia;
using Currency = Player.Currency;
using UnityEngine;

public class CurrencyDisplay : MonoSingleton<CurrencyDisplay> {

	public Transform transSC;
	public Transform transHC;
	public GameObject prefabFlyingHC;
	public GameObject prefabFlyingSC;
	public UIHC uiHC;
	public TextFlyingCurrency textHC;

	int counter;
	private static Vector3 HCTargetPos;
	private static Vector3 SCTargetPos;

	float lastUpdateTime;

	public override void OnStart ()
	{
		// Vector3.back moves each target one unit along negative z.
		HCTargetPos = transHC.position + Vector3.back;
        SCTargetPos = transSC.position + Vector3.back;
    }

	private void IncrementCounter ()
	{
		// Only the first outstanding request plays the move-in animation.
		if (counter == 0) {
			uiHC.PlayAni (AniUIHC.MoveIn);
		}
		counter++;
	}

	private void DecrementCounter ()
	{
		// The count never drops below zero. Move-out plays whenever the count ends at zero, even
		// if it was already zero.
		if (counter > 0) {
			counter--;
		}
		if (counter > 0) {
			return;
		}
		uiHC.PlayAni (AniUIHC.MoveOut);
	}

	public static void Show (Currency currency, float duration = 0)
	{
        // Only hard currency is counted; other currencies leave the panel unchanged.
        if (currency != Currency.HC)
        {
            return;
        }
		instance.IncrementCounter ();
		if (duration <= 0) {
			return;
		}
		instance.Invoke ("DecrementCounter", duration);
	}

	public static void Hide (bool forceHide = false)
	{
		// Clearing the count makes this call play move-out. Decrements that were already scheduled
		// then find zero and play move-out again.
		if (forceHide) {
			instance.counter = 0;
		}
		instance.DecrementCounter ();
	}

	public static void ShowFlyingCurrency (Currency currency, double totalAmount, Vector3 spawnPosition, int maxNum = 20, float speed = -1)
	{
		// Soft-currency coins spawn only while the ship status is Straight or AutoPassing.
		if (currency == Currency.SC && Escape.Game.ship.status != Ship.State.Straight && Escape.Game.ship.status != Ship.State.AutoPassing) {
			return;
		}
		var prefab = currency == Currency.HC ? instance.prefabFlyingHC : instance.prefabFlyingSC;
		var targetPos = currency == Currency.HC ? HCTargetPos : SCTargetPos;
		if (currency == Currency.HC)
        {
			// The HC text starts at the balance minus the incoming amount, and each arriving coin
			// adds its share back through TextFlyingCurrency.
			instance.textHC.SetTotalAmount(Escape.Game.player.HC - totalAmount);
		}
		if (spawnPosition == Vector3.zero) {
			spawnPosition = instance.transform.TransformPoint (Vector3.zero);
		}
		if (totalAmount <= 0) {
			return;
		}
		// For example, 50 with maxNum 20 gives 20 coins of 2.5 each, while 7 gives 7 coins of 1.
		double coinCount = totalAmount <= maxNum ? totalAmount : maxNum;
		double perCoin = totalAmount / coinCount;
		float duration = -1;
		if (speed > 0) {
			// A positive speed sets the duration to the 2D distance divided by speed. Otherwise -1
			// lets FlyingCurrency pick a random duration.
			duration = Vector2.Distance (spawnPosition, targetPos) / speed;
		}
		Vector3 objPos = spawnPosition;
		objPos.z = HCTargetPos.z;
		for (int i = 0; i < coinCount; i++) {
			double amount = i < coinCount - 1 ? perCoin : totalAmount;
			totalAmount -= amount;
			var coin = Instantiate (prefab, objPos, Quaternion.identity, instance.transform);
			var flying = coin.GetComponent<FlyingCurrency> ();
			flying.Init (currency, amount, targetPos, duration);
		}
		Show (currency, 3);
	}

}
