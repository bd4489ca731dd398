/*
 * Decides when the power-up pack offer appears and how long it lasts. Two seconds after start, and
 * then every 60 seconds until it succeeds, a check runs after a delay. Each check requires that
 * the beginner pack was shown and that this pack was neither shown nor bought. The first check
 * that passes marks the pack as shown, records the UTC start time, and posts the show-button
 * notification. Both flags are saved to ObscuredPrefs and reloaded at start.
 */
using System;
using System.Collections;

using BrideRia;

using UnityEngine;

public class PowerupPackController : MonoSingleton<PowerupPackController> {
	public const string Notify_ShowPowerupPackButton = "Notify_ShowPowerupPackButton";

	public const string KeyPowerupPackStartTime = "KeyPowerupPackStartTime";
    public const string KeyHaveShowPowerupPack = "KeyHaveShowPowerupPack";

    bool _haveShowPack = false;

	public GameObject prefabPowerupPack;

    float timeSinceLastCalled;
	float delay = 60f;

	long _startTime = -1;
	public DateTime PackStartTime {
		get {
			// The start time is stored in DateTime binary form and converted back to UTC on read.
			return DateTime.FromBinary (_startTime).ToUniversalTime ();
		}
		set {
			_startTime = value.ToBinary ();
			ObscuredPrefs.SetLong (KeyPowerupPackStartTime, _startTime);
		}
	}
    public bool HaveStartShowPack {
        get
        {
            return _haveShowPack;
        }
        set
        {
            _haveShowPack = value;
            ObscuredPrefs.SetBool(KeyHaveShowPowerupPack, _haveShowPack);
        }
    }
    public bool HaveBoughtPack
	{
		get{
			return Escape.Game.goSkillRunner.SkillGoldFinger.CanUsed;
		}
	}

    public bool IsPackShowing
    {
        get
        {

            return this.RemainTime > 0;
        }
    }
	public double RemainTime {
		get {
			// Before the pack was shown, or after it was bought, the result is zero. After the
			// window ends it goes negative, which IsPackShowing treats as not showing.
			if (!this.HaveStartShowPack || this.HaveBoughtPack) {
				return 0;
			}
			DateTime dt = this.PackStartTime;
			return dt.AddHours (Global.POWERUP_PACK_ICON_TIME).Subtract (DateTime.UtcNow).TotalSeconds;
		}
	}

	public override void OnStart ()
	{
		base.OnStart ();
		this._startTime = ObscuredPrefs.GetLong (KeyPowerupPackStartTime, -1);
        this._haveShowPack = ObscuredPrefs.GetBool(KeyHaveShowPowerupPack, false);
        StartCoroutine (this.TryNotifyShowPowerupPackButton (2));
	}

	public void ShowDlgPowerupPack ()
	{
		if (Escape.Game.goSkillRunner.SkillGoldFinger.CanUsed) {
			return;
		}
		UI.ShowDialog (prefabPowerupPack);
	}

	void Update ()
	{
		// Polling stops once the pack has been shown or bought.
		if (this.HaveStartShowPack || this.HaveBoughtPack) {
			return;
		}
        timeSinceLastCalled += Time.deltaTime;
        if (timeSinceLastCalled > delay)
        {
            // Several delayed checks can be pending at once, but the condition inside means only
            // the first success changes state.
            StartCoroutine(this.TryNotifyShowPowerupPackButton(30));
            timeSinceLastCalled = 0;
        }
	}

	private IEnumerator TryNotifyShowPowerupPackButton (float delay)
	{
		yield return new WaitForSeconds (delay);
        if (!this.HaveStartShowPack && !this.HaveBoughtPack && MonoSingleton<BeginnerPackController>.instance.HaveShowedPack)
        {
            this.HaveStartShowPack = true;
            this.PackStartTime = DateTime.UtcNow;
            NotificationCenter.PostEvent(Notify_ShowPowerupPackButton, this);
        }
    }
}
