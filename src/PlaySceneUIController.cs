/*
 * Coordinates the play-scene UI panels around planet arrival and departure. When a planet enter
 * animation starts, listeners registered in OnAwake (and removed in OnDestroy) move the main panel
 * out and show the planet info panel. Planet info moves in when that animation finishes and moves
 * out when the ship leaves. When the leave animation finishes, the main panel returns and planet
 * info is hidden. Each frame the controller also toggles the tap-tutorial finger, and for endless
 * targets it swaps the progress bar for the no-more-planets text.
 */
using UnityEngine;

public class PlaySceneUIController : BrideRia.MonoBehaviour {

    public HUD hud;
    public SystemNavigation sysNav;
    public UIShipProgress shipProgress;
    public UIPlanetInfo planetInfo;
    public GameObject goTextNoMorePlanet;

    public override void OnAwake()
    {
        base.OnAwake();
        NotificationCenter.AddEventListener(Ship.Notify_ShipLeavePlanet, this, OnNotifyShipLeavePlanet);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniEnterStart, this, OnNotifyPlanetAniEnterStart);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniEnterFinish, this, OnNotifyPlanetAniEnterFinish);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this, OnNotifyPlanetAniLeaveFinish);
    }

    private void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(Ship.Notify_ShipLeavePlanet, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniEnterStart, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniEnterFinish, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this);
    }

    public override void OnStart()
    {
        base.OnStart();
        InitUIStatus();
    }

    private void InitUIStatus()
    {
		// When the ship is looping, the main panel starts moved in and planet info shows normally.
		// Otherwise the main panel starts moved out and planet info is hidden.
		var isInLooping = Escape.Game.ship.IsRealLooping();
        UIAniState state = isInLooping ? UIAniState.MoveIn : UIAniState.MoveOut;
        ChangeAniState(state);
        planetInfo.gameObject.SetActive(isInLooping);
        if (isInLooping)
        {
            planetInfo.ResetStatus();
            planetInfo.ChangeAniState(UIAniState.NormalShow);
        }
    }

    public void Update()
    {
        UpdateTutorial();
        UpdateGameObjectActive();
    }

    private void UpdateTutorial()
    {
        // The finger is shown while the tap step triggers and the tutorial dialog is not already
        // on that step; in every other case it is removed.
        if (Escape.Game.tutCreater.TriggerTutStep(TutStep.TUT_TAPTAP) && DlgTutorial.Step != TutStep.TUT_TAPTAP)
        {
            Escape.Game.tutCreater.AddFinger(transform, new Vector2(0.5f, 0.35f), new Vector2(0.5f, 0.35f));
        }
        else
        {
            Escape.Game.tutCreater.RemoveFinger(transform);
        }
    }

    private void UpdateGameObjectActive()
    {
        shipProgress.gameObject.SetActive(!Escape.Game.ship.currentTarget.IsEndless);
		goTextNoMorePlanet.SetActive (Escape.Game.ship.currentTarget.IsEndless);
    }

    public void ChangeAniState(UIAniState state)
    {
        // The animator state is looked up by the enum member's name, so states must be named after
        // UIAniState members. The system navigation receives the same state.
        animator.Play(System.Enum.GetName(typeof(UIAniState), state));
        sysNav.ChangedAniState(state);
    }

    public void OnNotifyPlanetAniEnterStart(object obj)
    {
        sysNav.enteringPlanet = true;
        ChangeAniState(UIAniState.MoveOut);
        planetInfo.gameObject.SetActive(true);
        planetInfo.ResetStatus();
        planetInfo.ChangeAniState(UIAniState.NormalHide);
    }

    public void OnNotifyShipLeavePlanet(object obj)
    {
        planetInfo.ChangeAniState(UIAniState.MoveOut);
    }

    public void OnNotifyPlanetAniEnterFinish(object obj)
    {
        planetInfo.ChangeAniState(UIAniState.MoveIn);
    }

    public void OnNotifyPlanetAniLeaveFinish(object obj)
    {
        sysNav.enteringPlanet = false;
        ChangeAniState(UIAniState.MoveIn);
        planetInfo.gameObject.SetActive(false);
    }
}
