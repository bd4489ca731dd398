/*
 * Shows the current planet's name, description and livability, and lets the player explore it,
 * leave, or switch to a screenshot layout. Exploring grants the target's currencies and aliens and
 * marks the planet explored. When DebugPlanet.PassExploreAni is set the buttons switch at once;
 * otherwise the panel plays MoveOut, posts Notify_ExplorePlanetBegin, and switches to Leave and
 * MoveIn when Notify_ExplorePlanetFinish arrives. Endless targets skip the reset and the loot.
 */
using BrideRia;
using Escape;
using Game = Escape.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPlanetInfo : BrideRia.MonoBehaviour
{
	public const string Notify_ExplorePlanetBegin = "Notify_ExplorePlanetBegin";

	[SerializeField]
	public Text textDebugID;
	[SerializeField]
	public Text textName;
	[SerializeField]
	public Text textDesc;
	[SerializeField]
	public Button btnExplore;
	[SerializeField]
	public Button btnLeave;
	[SerializeField]
	public Button btnScreenshot;
	[SerializeField]
	public LootManager lootManager;

	[SerializeField]
	public GameObject goPanelLiveable;
	[SerializeField]
	public GameObject goImgCanLive;
	[SerializeField]
	public GameObject goImgNoLive;

	[SerializeField]
	public GameObject goPanelScreenshot;
	[SerializeField]
	public Toggle tglShowShip;

    public override void OnAwake()
    {
        base.OnAwake();

        // NotificationCenter matches entries on both name and listener, so the removal in
        // OnDestroy must pass the same name and this instance.
        NotificationCenter.AddEventListener(GOExplorePlanet.Notify_ExplorePlanetFinish, this, OnNotifyExplorePlanetFinish);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(GOExplorePlanet.Notify_ExplorePlanetFinish, this);
    }

    public override void OnStart()
	{
		base.OnStart();

		ResetStatus();
	}

	/// <summary>
	/// Rebuilds the panel from ship state. Before exploring only Explore shows and afterwards only
	/// Leave; the liveable panel needs both an explored planet and live above zero. The screenshot
	/// panel is closed and the ship is shown again.
	/// </summary>
	public void ResetStatus()
	{
		if (Game.ship.currentTarget.IsEndless)
		{
			return;
		}

		// The ID label is switched on only when PassExploreAni is set, but its text is filled
		// either way.
		if (DebugPlanet.PassExploreAni)
		{
			textDebugID.gameObject.SetActive(true);
		}

		SDPlanet planetData = Game.planetDataManager.GetPlanetByTarget(Game.ship.currentTarget);

		textDebugID.text = string.Format("ID:{0}", Game.ship.currentTarget.id);
		textName.text = planetData.Name;
		textDesc.text = planetData.Desc;


		btnExplore.gameObject.SetActive(!Game.ship.haveExploreCurPlanet);
		btnLeave.gameObject.SetActive(Game.ship.haveExploreCurPlanet);

		goPanelLiveable.SetActive(Game.ship.haveExploreCurPlanet && planetData.live > 0);
		// These images split on live being zero, whereas the panel above needs live above zero; a
		// negative live shows the can-live image.
		goImgCanLive.SetActive(planetData.live != 0);
		goImgNoLive.SetActive(planetData.live == 0);

		btnScreenshot.gameObject.SetActive(true);
		goPanelScreenshot.SetActive(false);

		GOShip.instance.gameObject.SetActive(true);
		tglShowShip.isOn = true;
	}

	/// <summary>
	/// Grants SC, logged as DEBUG with id -1, and HC, logged as PL with the target id.
	/// ExploreCurPlanet returns the aliens found; each is registered with the alien system, and the
	/// totals go to GOPlanetLoot.
	/// </summary>
	private void CollectLoot()
	{
		if (Game.ship.currentTarget.IsEndless)
		{
			return;
		}

		SDTarget target = Game.ship.currentTarget;

		Game.player.AddCurrency(Player.Currency.SC, target.sc, LogSource.DEBUG, -1);
		Game.player.AddCurrency (Player.Currency.HC,target.hc, LogSource.PL, target.id);

		List<SDAlien> aliens = Game.ship.ExploreCurPlanet ();
		foreach (var alien in aliens)
		{
			Game.alienSys.FindNewAlien (alien.id, LogSource.PL);
		}

		GOPlanetLoot.SetAllLootData (Game.ship.currentTarget.sc, Game.ship.currentTarget.hc, aliens);
	}

	/// <summary>
	/// Plays the animator state whose name matches the enum member, so the controller's state names
	/// must match UIAniState names exactly.
	/// </summary>
	public void ChangeAniState(UIAniState state)
	{
		animator.Play(Enum.GetName(typeof(UIAniState), state));
	}

	#region Callback

	/// <summary>
	/// Both paths grant loot and mark the planet explored first; they differ only in how the panel
	/// then changes.
	/// </summary>
	public void OnBtnExplore()
	{
		if (DebugPlanet.PassExploreAni)
		{
			CollectLoot();

			Game.planetSys.ExplorePlanet(Game.planetDataManager.GetPlanetByTarget(Game.ship.currentTarget));

			btnExplore.gameObject.SetActive(false);
			btnLeave.gameObject.SetActive(true);
		}
		else
		{
			CollectLoot();

			Game.planetSys.ExplorePlanet(Game.planetDataManager.GetPlanetByTarget(Game.ship.currentTarget));

			ChangeAniState(UIAniState.MoveOut);

			NotificationCenter.PostEvent(Notify_ExplorePlanetBegin, this);
		}
	}

	public void OnBtnLeave()
	{
		Game.ship.ShipBeginLeavePlanet();
	}

	/// <summary>
	/// Hides the action buttons and livability images and shows the screenshot panel. OnBtnClose
	/// restores the normal layout through ResetStatus.
	/// </summary>
	public void OnBtnScreenshot()
	{
		btnExplore.gameObject.SetActive(false);
		btnLeave.gameObject.SetActive(false);
		btnScreenshot.gameObject.SetActive(false);

		goImgCanLive.SetActive(false);
		goImgNoLive.SetActive(false);

		goPanelScreenshot.SetActive(true);
	}

	public void OnBtnClose()
	{
		ResetStatus();
	}

	/// <summary>
	/// The ship follows the toggle's current value; ResetStatus sets the toggle back to on.
	/// </summary>
	public void OnToggleShowShip()
	{
		GOShip.instance.ShowShip(tglShowShip.isOn);
	}

    /// <summary>
    /// Runs when exploration finishes. It shows Leave instead of Explore, shows the liveable panel
    /// when live is above zero, and plays MoveIn; the payload is not used.
    /// </summary>
    public void OnNotifyExplorePlanetFinish(object obj)
    {
        btnExplore.gameObject.SetActive(false);
        btnLeave.gameObject.SetActive(true);

        SDPlanet planetData = Game.planetDataManager.GetPlanetByTarget(Game.ship.currentTarget);

        goPanelLiveable.SetActive(planetData.live > 0);

        ChangeAniState(UIAniState.MoveIn);
    }

    #endregion
}
