/*
 * Moves the main camera between middle and top framings in response to the menu bar and planet
 * animations. _oldState remembers where the camera last came to rest (top while a menu is open)
 * and _menuBarState the last menu state. Entering a planet pulls the camera to the middle, and
 * finishing the leave sends it back to the top if a menu is still open.
 */
using UnityEngine;
using System;
using BrideRia;

public class GOMainCamera : BrideRia.MonoBehaviour
{
    CameraAniState _oldState = CameraAniState.StaticMiddle;
    UIMenuBar.State _menuBarState;

    public override void OnAwake()
    {
        base.OnAwake();
        NotificationCenter.AddEventListener(UIMenuBar.Notify_MenuListStateChanged, this, OnNotifyMenuListStateChanged);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniEnterStart, this, OnNotifyPlanetAniEnterStart);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this, OnNotifyPlanetAniLeaveFinish);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(UIMenuBar.Notify_MenuListStateChanged, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniEnterStart, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this);
    }

    public void ChanAniState(CameraAniState state)
    {
        // The animator state names must equal the CameraAniState enum names.
        this.animator.Play(Enum.GetName(typeof(CameraAniState), state));
    }

    public void OnNotifyMenuListStateChanged(object obj)
    {
        UIMenuBar.State state = (UIMenuBar.State)obj;
        // While the ship is looping, the menu state is recorded but the camera neither moves nor
        // updates _oldState.
        if ((Escape.Game.ship.status) != Ship.State.Looping)
        {
            // Any menu state other than None moves the camera to the top, and None moves it back
            // to the middle.
            CameraAniState chaState = state != UIMenuBar.State.None ? CameraAniState.MoveTop : CameraAniState.MoveMiddle;
            ChanAniState(chaState);
            _oldState = state != UIMenuBar.State.None ? CameraAniState.StaticTop : CameraAniState.StaticMiddle;
        }
        _menuBarState = state;
    }

    public void OnNotifyPlanetAniEnterStart(object obj)
    {
        // Only a camera resting at the top needs pulling to the middle for the planet entry.
        if(_oldState == CameraAniState.StaticTop)
        {
            ChanAniState(CameraAniState.MoveMiddle);
        }
    }

    public void OnNotifyPlanetAniLeaveFinish(object obj)
    {
        // The camera returns to the top only if it was there before and a menu is still open.
        if (_oldState == CameraAniState.StaticTop && _menuBarState != UIMenuBar.State.None)
        {
            ChanAniState(CameraAniState.MoveTop);
        }
    }

}
