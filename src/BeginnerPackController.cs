/*
 * Controls a time-limited beginner pack offer. The start time and the shown and bought flags are
 * kept in fields, mirrored to ObscuredPrefs by the property setters, and reloaded in OnStart. The
 * offer window opens once the ship's current target id passes a fixed planet number. This is
 * checked two seconds after start and again whenever a planet leave or auto-pass animation
 * finishes. Opening stores the UTC start time and posts a notification so a button can appear.
 * RemainTime counts the window down and drops to zero once the pack is bought.
 */
using Escape;
using Game = Escape.Game;
using BrideRia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BeginnerPackController : MonoSingleton<BeginnerPackController>
{
    public const string Notify_ShowBeginnerPackButton = "Notify_ShowBeginnerPackButton";

    public const string KeyBeginnerPackStartTime = "KeyBeginnerPackStartTime";
    public const string KeyHaveShowBeginnerPack = "KeyHaveShowBeginnerPack";
    public const string KeyHaveBoughtBeginnerPack = "KeyHaveBoughtBeginnerPack";

    long _startTime = -1;
    bool _haveShowPack = false;
    bool _haveBoughtPack = false;

    public GameObject prefabBeginnerPack;

    public DateTime PackStartTime
    {
        get
        {
            // The time is stored with DateTime.ToBinary, so reading it back gives the same instant
            // converted to UTC.
            return DateTime.FromBinary(_startTime).ToUniversalTime();
        }
        set
        {
            _startTime = value.ToBinary();
            ObscuredPrefs.SetLong(KeyBeginnerPackStartTime, _startTime);
        }
    }

    public bool HaveShowedPack
    {
        // Becomes true after the window has ended, or after purchase, because buying forces
        // RemainTime to zero.
        get { return !IsPackShowing && (HaveStartShowPack || HaveBoughtPack); }
    }

    public bool HaveStartShowPack
    {
        get
        {
            return _haveShowPack;
        }
        set
        {
            _haveShowPack = value;
            ObscuredPrefs.SetBool(KeyHaveShowBeginnerPack, _haveShowPack);
        }
    }

    public bool HaveBoughtPack
    {
        get
        {
            return _haveBoughtPack;
        }
        set
        {
            _haveBoughtPack = value;
            ObscuredPrefs.SetBool(KeyHaveBoughtBeginnerPack, _haveBoughtPack);
        }
    }

    public bool IsPackShowing
    {
        get
        {
            return RemainTime > 0;
        }
    }

    public double RemainTime
    {
        get
        {
            // Both cases, not yet started and already bought, yield zero, which makes
            // IsPackShowing false.
            if (!HaveStartShowPack || HaveBoughtPack)
            {
                return 0;
            }
            DateTime packEndTime = PackStartTime;
            packEndTime = packEndTime.AddHours(Global.BEGINNER_PACK_TIME);
            // With the pack started at 10:00 UTC and a window of H hours, the result is the
            // seconds until 10:00 plus H. It goes negative after expiry rather than stopping at
            // zero.
            TimeSpan remainTime = packEndTime.Subtract(DateTime.UtcNow);
            return remainTime.TotalSeconds;
        }
    }

    public override void OnStart()
    {
        base.OnStart();
        _startTime = ObscuredPrefs.GetLong(KeyBeginnerPackStartTime, -1);
        _haveShowPack = ObscuredPrefs.GetBool(KeyHaveShowBeginnerPack, false);
        _haveBoughtPack = ObscuredPrefs.GetBool(KeyHaveBoughtBeginnerPack, false);

        StartCoroutine(InitBeginnerPack());
    }

    private void OnEnable()
    {
        NotificationCenter.AddEventListener(Global.Notify_PlanetAniLeaveFinish, this, OnNotifyShipLeavePlanet);
        NotificationCenter.AddEventListener(Global.Notify_PlanetAniAutoPassFinish, this, OnNotifyShipLeavePlanet);
    }

    private void OnDisable()
    {
        NotificationCenter.RemoveEventListener(Global.Notify_PlanetAniLeaveFinish, this);
        NotificationCenter.RemoveEventListener(Global.Notify_PlanetAniAutoPassFinish, this);
    }

    IEnumerator InitBeginnerPack()
    {
        // Lets a player who is already past the threshold at load get the window opened without
        // waiting for a planet event. This path shows no dialog, only the button notification.
        yield return new WaitForSeconds(2);
        if (!HaveStartShowPack && Game.ship.currentTarget.id > Global.BEGINNER_PACK_PLANET)
        {
            HaveStartShowPack = true;
            PackStartTime = DateTime.UtcNow;
            NotificationCenter.PostEvent(Notify_ShowBeginnerPackButton, this);
        }
    }

    public void OnNotifyShipLeavePlanet(object obj)
    {
        // The window opens only once, so later planet events change nothing.
        if(HaveStartShowPack)
        {
            return;
        }
        if (Game.ship.currentTarget.id > Global.BEGINNER_PACK_PLANET)
        {
            HaveStartShowPack = true;
            PackStartTime = DateTime.UtcNow;
            // The dialog pops up only when the target is exactly the first planet past the
            // threshold. A player who is further along by then gets only the button.
            if (Game.ship.currentTarget.id == Global.BEGINNER_PACK_PLANET + 1)
            {
                UI.ShowDialog(prefabBeginnerPack);
            }
            NotificationCenter.PostEvent(Notify_ShowBeginnerPackButton, this);
        }
    }
}
