/*
 * Plays a planet's animation states and turns its animation milestones into notifications.
 * ChangeState plays the state named after the PlanetAniState value, so animator states must match
 * the enum names. Each OnEventAni method logs and posts its matching constant with this planet as
 * sender. Among the listeners, GOShip reacts to enter start, leave start, leave finish and
 * auto-pass finish, GOMainCamera to enter start and leave finish, and GOBackground to the
 * auto-pass middle. A ship-leave notification makes the planet play Leave.
 */
using UnityEngine;
using System;
using BrideRia;

public class GOPlanet : BrideRia.MonoBehaviour {

    public const string Notify_PlanetAniEnterStart = "Notify_PlanetAniEnterStart";
    public const string Notify_PlanetAniEnterFinish = "Notify_PlanetAniEnterFinish";
    public const string Notify_PlanetAniExploreStart = "Notify_PlanetAniExploreStart";
    public const string Notify_PlanetAniExploreFinish = "Notify_PlanetAniExploreFinish";
    public const string Notify_PlanetAniLeaveStart = "Notify_PlanetAniLeaveStart";
    public const string Notify_PlanetAniLeaveFinish = "Notify_PlanetAniLeaveFinish";
    public const string Notify_PlanetAniAutoPassStart = "Notify_PlanetAniAutoPassStart";
    public const string Notify_PlanetAniAutoPassMiddle = "Notify_PlanetAniAutoPassMiddle";
    public const string Notify_PlanetAniAutoPassFinish = "Notify_PlanetAniAutoPassFinish";


    public SDPlanet planet;
    public Animator animatorPlanet;

    public override void OnAwake()
    {
        base.OnAwake();
        // Playing Init here needs animatorPlanet to be assigned before awake.
        ChangeState(PlanetAniState.Init);
        NotificationCenter.AddEventListener(Ship.Notify_ShipLeavePlanet, this, OnNotifyShipLeavePlane);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(Ship.Notify_ShipLeavePlanet, this);
    }

    public void ChangeState(PlanetAniState state)
    {
        animatorPlanet.Play(System.Enum.GetName(typeof(PlanetAniState), state));
    }

    public void OnNotifyShipLeavePlane(object obj)
    {
        // The ship-leave notification starts this planet's Leave state. Its leave-start and
        // leave-finish events then post the notifications below.
        ChangeState(PlanetAniState.Leave);
    }

    public void OnEventAniEnterStart()
    {
        Debug.LogFormat("{0} AniEnterStart...", name);
        // On this event GOShip plays EnterPlanet, and GOMainCamera moves to the middle if it was
        // resting at the top.
        NotificationCenter.PostEvent(Notify_PlanetAniEnterStart, this);
    }

    public void OnEventAniEnterFinish()
    {
        Debug.LogFormat("{0} AniEnterFinish...", name);
        NotificationCenter.PostEvent(Notify_PlanetAniEnterFinish, this);
    }

    public void OnEventAniExploreStart()
    {
        Debug.LogFormat("{0} AniExploreStart...", name);
        NotificationCenter.PostEvent(Notify_PlanetAniExploreStart, this);
    }

    public void OnEventAniExploreFinish()
    {
        Debug.LogFormat("{0} AniExploreFinish...", name);
        NotificationCenter.PostEvent(Notify_PlanetAniExploreFinish, this);
    }

    public void OnEventAniLeaveStart()
    {
        Debug.LogFormat("{0} AniLeaveStart...", name);
        // GOShip plays its LeavePlanet state in response.
        NotificationCenter.PostEvent(Notify_PlanetAniLeaveStart, this);
    }

    public void OnEventAniLeaveFinish()
    {
        Debug.LogFormat("{0} AniLeaveFinish...", name);
        // GOShip moves the game ship to its next target, and the camera may return to the top.
        NotificationCenter.PostEvent(Notify_PlanetAniLeaveFinish, this);
    }


    public void OnEventAniAutoPassStart()
    {
        Debug.LogFormat("{0} AniAutoPassStart...", name);
        NotificationCenter.PostEvent(Notify_PlanetAniAutoPassStart, this);
    }

    public void OnEventAniAutoPassMiddle()
    {
        Debug.LogFormat("{0} AniAutoPassMiddle...", name);
        // GOBackground resumes scrolling at this midpoint.
        NotificationCenter.PostEvent(Notify_PlanetAniAutoPassMiddle, this);
    }

    public void OnEventAniAutoPassFinish()
    {
        Debug.LogFormat("{0} AniAutoPassFinish...", name);
        // GOShip advances to the next target here, just as it does on leave finish.
        NotificationCenter.PostEvent(Notify_PlanetAniAutoPassFinish, this);
    }



}
