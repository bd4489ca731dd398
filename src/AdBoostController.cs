/*
 * Keeps a persisted ad-boost deadline and puts a ship skill modifier of value 2 on or off to match
 * it. OnAwake loads the deadline. WatchAdSuccess extends it, saves it and applies the modifier.
 * Update compares the deadline with the current UTC time and switches the modifier when a boost
 * starts or runs out. The boosting flag exists only in memory, so after a restart Update applies
 * the modifier again if time remains.
 */
using BrideRia;
using System;
using UnityEngine;
using Game = Escape.Game;


public class AdBoostController : MonoSingleton<AdBoostController> {

	public const string KeyModiferShopAdBoost = "KeyModiferShopAdBoost";

	public const string KeyAdBoostFinishTime = "KeyAdBoostFinishTime";

	//提升总时长
	public const int AddHoursPerAd = 4;

	//最大看广告次数
	public const int MaxWatchTimes = 6;

	//提升倍数
	public const int AdBoostValue = 2;

	private DateTime _finishTime;

	//Build in memory
	private bool _isBoosting;

	public DateTime BoostFinishTime{
		get{
			return _finishTime;
		}
	}

	public TimeSpan RemaindTime{
		get{ 
			return BoostFinishTime.Subtract (DateTime.UtcNow);
		}
	}

	#region MonoController
	public override void OnAwake(){
		base.OnAwake ();
		// A missing key yields -1, which sets the deadline to now, so no boost is running.
		long time = ObscuredPrefs.GetLong (KeyAdBoostFinishTime, -1);
		if (time == -1) {
			this._finishTime = DateTime.UtcNow;
		} else {
			this._finishTime = DateTime.FromBinary (time);
		}
	}

	private float timeSinceLastCalled;
	private float delay = 1f;

	void Update(){
		timeSinceLastCalled += Time.deltaTime;
		if (timeSinceLastCalled > delay) {
			bool shouldShopAdBoost = RemaindTime.TotalHours > 0;
			if (shouldShopAdBoost && !_isBoosting) {
				AddModifer ();
			} else if (!shouldShopAdBoost && _isBoosting) {
				Removemodifer ();
			}
		}
	}
	#endregion

	public void WatchAdSuccess(){

		// Time stacks onto an active boost: with 3 hours left, one ad leaves 7 hours. An expired
		// boost restarts from now.
		if (RemaindTime.TotalHours > 0) {
			_finishTime = _finishTime.AddHours (AddHoursPerAd);
		} else {
			_finishTime = DateTime.UtcNow.AddHours (AddHoursPerAd);
		}

		ObscuredPrefs.SetLong (KeyAdBoostFinishTime, _finishTime.ToBinary ());

		AddModifer ();
	}

	private void AddModifer(){
		_isBoosting = true;
		Game.ship.SetSkillModifier (KeyModiferShopAdBoost, AdBoostValue);
	}

	private void Removemodifer(){
		_isBoosting = false;
		Game.ship.RemoveSkillModifier (KeyModiferShopAdBoost);
	}
}
