/*
 * Drives the main play scene by turning LeanTouch finger events into ship launch, tap-skill and
 * gold-finger actions, and by reacting to ship notifications and app resume. Touch input is
 * checked in a fixed order: GUI hits first, then space-object taps, then ship-state actions.
 * _heldFinger ties the gold-finger skill to the single finger that started it, so only that finger
 * can drive or end the skill. OnStart also sets up the pre-launch pose, music, a player-info
 * upload every 300 seconds and a display-name prompt when the player has no name.
 */
using System.Collections;
using System.Collections.Generic;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game = Escape.Game;

public class PlayScene : BaseScene
{
    private SpaceObjectManager _spaceObjectManager;

    public GOShipLaunch shipLaunch;
    public GOShip ship;
    public PlaySceneUIController uiController;
    public GOTapEffect tapEffect;

    public GameObject prefabChangeDisplayName;
    public GameObject prefabReturningEarth;

    /// <summary>
    /// Static, so its value outlives scene loads. When it is true, OnAwake shows the
    /// returning-to-Earth dialog.
    /// </summary>
    public static bool IsReturnEarth;

    /// <summary>
    /// Holds the finger that began the gold-finger skill, and null while no finger owns it.
    /// </summary>
    private LeanFinger _heldFinger;


    public override void OnAwake()
    {
        base.OnAwake();
        _spaceObjectManager = FindObjectOfType<SpaceObjectManager>();

        // notify
        NotificationCenter.AddEventListener(Ship.Notify_ShipLaunchComplete, this, OnNotifyShipLaunchComplete);

        if (IsReturnEarth)
        {
            UI.ShowDialog(prefabReturningEarth);
        }
    }

    void OnDestroy()
    {
        // Removes the listener added in OnAwake, so the notification center keeps no handler for a
        // destroyed scene.
        NotificationCenter.RemoveEventListener(Ship.Notify_ShipLaunchComplete, this);
    }

    public override void OnStart()
    {
        base.OnStart();

		// Passes false on scene start, while the resume path in OnApplicationPause passes true.
		UIOfflineIncome.TryShowOfflineIncomeFromPause (false);

        // Play init
        if (Game.ship.status == Ship.State.Setup)
        {
            // In the Setup state the launch pad and ship are posed before launch and the UI is
            // hidden. The launch-complete notification later moves the UI back in.
            shipLaunch.gameObject.SetActive(true);
            shipLaunch.AniLaunch(AniShipLaunchState.BeforeLaunch);
            ship.AniLaunch(AniShipLaunchState.BeforeLaunch);

            // UI
            uiController.ChangeAniState(UIAniState.NormalHide);
        }

        // sound path
        Game.audioManager.PlayMusic();

        // upload
        InvokeRepeating("UploadPlayerInfo", 0, 300);

        // When the player has no name, a coroutine waits 0.25 s and then opens the display-name
        // dialog.
        if (string.IsNullOrEmpty(Game.player.Name))
        {
            StartCoroutine(EnterDisplayName());
        }
    }

    private IEnumerator EnterDisplayName()
    {
        yield return new WaitForSeconds(0.25f);
        Dialog dlg = UI.ShowDialog(prefabChangeDisplayName);
    }

    private void UploadPlayerInfo()
    {
        API.UploadPlayerInfo((result) => { });
    }

    #region Touch events

    /// <summary>
    /// Subscriptions are paired with OnDisable so that re-enabling the component never adds
    /// duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        LeanTouch.OnFingerDown              += OnFingerDown;
        LeanTouch.OnFingerHeldDown          += OnFingerHeldDown;
        LeanTouch.OnFingerHeldSet           += OnFingerHeldSet;
        LeanTouch.OnFingerHeldUp            += OnFingerHeldUp;
    }

    private void OnDisable()
    {
        LeanTouch.OnFingerDown              -= OnFingerDown;
        LeanTouch.OnFingerHeldDown          -= OnFingerHeldDown;
        LeanTouch.OnFingerHeldSet           -= OnFingerHeldSet;
        LeanTouch.OnFingerHeldUp            -= OnFingerHeldUp;
    }

    private void OnFingerDown(LeanFinger finger)
    {
        if (finger.IsOverGui)
            return;

        // A tap consumed by a space object ends handling, so it neither launches the ship nor
        // counts as a screen tap.
        if (_spaceObjectManager.HandleTap(finger))
            return;

        // The first tap in Setup launches the ship, except while tutTipsStep is 1.
        if (Game.ship.status == Ship.State.Setup && Game.player.tutTipsStep != 1)
        {
            shipLaunch.AniLaunch(AniShipLaunchState.Launching0);
            ship.AniLaunch(AniShipLaunchState.Launching0);
            Game.ship.Launch();
        }

        if (Game.ship.status == Ship.State.Straight)
        {
            // Tap screen
            Game.goSkillRunner.SkillTap().BeginSkill();
            tapEffect.TapScreen(finger.StartScreenPosition);

            // statistic
            Game.statistic.TapScreen();
            // Completes the TUT_TAPTAP tutorial step once the tap count goes past 10.
            if(Game.statistic.countTapScreen > 10)
                Game.tutCreater.CompleteTutStep(TutStep.TUT_TAPTAP);
        }
    }

    private float timeSinceLastCalled;
    private float delay = 0.12f;

    private void OnFingerHeldDown(LeanFinger finger)
    {
        if (finger.IsOverGui)
            return;

        if (_spaceObjectManager.HandleTap(finger))
            return;

        // A hold only starts the gold-finger skill while the ship is flying straight or
        // auto-passing, and only if the skill can be used.
        if (Game.ship.status != Ship.State.Straight && Game.ship.status != Ship.State.AutoPassing)
            return;

        if (!Game.goSkillRunner.SkillGoldFinger.CanUsed)
            return;

        // A second finger cannot take over while the skill is already running for a held finger.
        if (_heldFinger != null && Game.goSkillRunner.SkillGoldFinger.Using)
            return;

        _heldFinger = finger;
        Game.goSkillRunner.SkillGoldFinger.BeginSkill();
    }

    private void OnFingerHeldSet(LeanFinger finger)
    {
        if (_heldFinger == null || _heldFinger != finger || !Game.goSkillRunner.SkillGoldFinger.Using)
            return;
        
        // If the ship leaves the allowed states mid-hold, the skill and hold effect stop, but
        // _heldFinger stays set until that finger lifts.
        if (Game.ship.status != Ship.State.Straight && Game.ship.status != Ship.State.AutoPassing)
        {
            // finish
            Game.goSkillRunner.SkillGoldFinger.FinishSkill();

            // clear tapblink
            tapEffect.CancelHeldScreen();
            return;
        }

        // Do effect
        EffectGoldFinger(finger.ScreenPosition);
    }

    private void OnFingerHeldUp(LeanFinger finger)
    {
        // Only the finger that started the skill can end it.
        if (_heldFinger == null || _heldFinger != finger)
            return;
        
        _heldFinger = null;
        Game.goSkillRunner.SkillGoldFinger.FinishSkill();

        // clear tapblink
        tapEffect.CancelHeldScreen();
    }

    private void EffectGoldFinger(Vector2 screenPos)
    {
        // Throttles flying currency to one spawn per 0.12 s of held time. At about 60 fps (0.0167
        // s per frame) the total passes 0.12 on the 8th frame (0.133), so one coin flies roughly
        // every 8 frames.
        timeSinceLastCalled += Time.deltaTime;
        if (timeSinceLastCalled > delay)
        {
            #region Flying GoldFinger

            CurrencyDisplay.ShowFlyingCurrency(Player.Currency.SC, 1, (Vector3)screenPos, 5, 600f);

            #endregion

            timeSinceLastCalled = 0;
        }

        // The hold effect follows the finger every call, independent of the coin throttle.
        tapEffect.HeldScreen(screenPos);
    }

    #endregion

    #region Notify Callback

    public void OnNotifyShipEnterPlanet(object obj)
    {
    }

    public void OnNotifyShipLeavePlanet(object obj)
    {
    }

    public void OnNotifyShipLaunchComplete(object obj)
    {
        // Hides the launch pad once launch is done and moves in the UI that OnStart hid.
        shipLaunch.gameObject.SetActive(false);

        // UI
        uiController.ChangeAniState(UIAniState.MoveIn);
    }

    #endregion

    #region Back ground events
	void OnApplicationPause(bool paused){
		// Only resuming (paused == false) checks for offline income; going into the background
		// does nothing.
		if (paused) {
			return;
		}

		UIOfflineIncome.TryShowOfflineIncomeFromPause(true);
	}
    #endregion
}
