/*
 * Drives a tab bar of six menu toggles. Each frame, Update refreshes new-content prompts on five
 * tabs and tutorial arrows on four, then decides which tab buttons are shown. OnTglValueChanged
 * rebuilds curState from the toggles and posts Notify_MenuListStateChanged only when the bar opens
 * from None or closes back to None. The tutorial pass reads curState to hide a tab's arrow while
 * that tab is open.
 */
using Escape;
using UnityEngine;
using UnityEngine.UI;

public class UIMenuBar : MonoBehaviour
{
	/// <summary>
	/// Posted with the new State boxed as the payload; UIShipProgress casts it back to State.
	/// </summary>
	public const string Notify_MenuListStateChanged = "Notify_MenuBarStateChanged";

	public enum State
	{
		None,
		Skill,
		Engine,
		Research,
		Building,
		Alien,
	    Shop,
	}
	/// <summary>
	/// The open tab, recomputed in OnTglValueChanged; it is None when every toggle is off.
	/// </summary>
	public State curState;
	[SerializeField]
	public UIMenuToggle menuTglSkill;
	[SerializeField]
	public UIMenuToggle menuTglEngine;
	[SerializeField]
	public UIMenuToggle menuTglResearch;
	[SerializeField]
	public UIMenuToggle menuTglBuilding;
	[SerializeField]
	public UIMenuToggle menuTglAlien;
	[SerializeField]
	public UIMenuToggle menuTglShop;

	void Start ()
	{

	}

	void Update()
	{
		UpdatePrompt();
		UpdateTutorial();

		UpdateButtonActive();
	}

	/// <summary>
	/// Each prompt is added or removed every frame from its current condition, so it disappears as
	/// soon as the condition stops holding. The Shop tab is not handled here.
	/// </summary>
	private void UpdatePrompt()
	{
		if (SkillCanUnlock())
		{
			Game.promptManager.AddNewOnTabBar(menuTglSkill.transform);
		}
		else
		{
			Game.promptManager.RemovePrompt(menuTglSkill.transform);
		}

        if (EngineCanUnlock())
        {
            Game.promptManager.AddNewOnTabBar(menuTglEngine.transform);
        }
        else
        {
            Game.promptManager.RemovePrompt(menuTglEngine.transform);
        }

		if (Game.buildingSys.HaveCanUnlockBuilding())
		{
            Game.promptManager.AddNewOnTabBar(menuTglBuilding.transform);

        }
        else
		{
            Game.promptManager.RemovePrompt(menuTglBuilding.transform);
        }

		if (Game.researchSys.HaveCanUnlockResearch())
		{
            Game.promptManager.AddNewOnTabBar(menuTglResearch.transform);
		}
		else
		{

            Game.promptManager.RemovePrompt(menuTglResearch.transform);
        }

		if (AlienHaveNew())
		{
			Game.promptManager.AddNewOnTabBar (menuTglAlien.transform);
		}
		else
		{
			
			Game.promptManager.RemovePrompt (menuTglAlien.transform);
		}
	}

	/// <summary>
	/// An arrow points at a tab only while three things hold: its tutorial step is triggered, that
	/// tab is not open, and the tutorial dialog is not already on that step. The Skill tab gets an
	/// arrow for either the upgrade step or the prestige step.
	/// </summary>
	private void UpdateTutorial()
	{
		if (curState != State.Skill &&
			(Game.tutCreater.TriggerTutStep (TutStep.TUT_FIRST_UPGRADE) && DlgTutorial.Step != TutStep.TUT_FIRST_UPGRADE ||
			 Game.tutCreater.TriggerTutStep (TutStep.TUT_FIRST_PRESTIGE) && DlgTutorial.Step != TutStep.TUT_FIRST_PRESTIGE))
		{
			Game.tutCreater.AddArrow (menuTglSkill.transform, TutArrowDirection.Down);
		}
		else
		{
			Game.tutCreater.RemoveArrow (menuTglSkill.transform);
		}

		if (curState != State.Engine &&
			Game.tutCreater.TriggerTutStep (TutStep.TUT_FIRST_ENGINE) && DlgTutorial.Step != TutStep.TUT_FIRST_ENGINE)
		{
			Game.tutCreater.AddArrow (menuTglEngine.transform, TutArrowDirection.Down);
		}
		else
		{
			Game.tutCreater.RemoveArrow (menuTglEngine.transform);
		}


		if (curState != State.Building &&
			Game.tutCreater.TriggerTutStep (TutStep.TUT_FIRST_BUILDING) && DlgTutorial.Step != TutStep.TUT_FIRST_BUILDING)
		{
			Game.tutCreater.AddArrow (menuTglBuilding.transform, TutArrowDirection.Down);
		}
		else
		{
			Game.tutCreater.RemoveArrow (menuTglBuilding.transform);
		}

		if (curState != State.Research &&
			Game.tutCreater.TriggerTutStep (TutStep.TUT_FIRST_RESEARCH) && DlgTutorial.Step != TutStep.TUT_FIRST_RESEARCH)
		{
			Game.tutCreater.AddArrow (menuTglResearch.transform, TutArrowDirection.Down);
		}
		else
		{
			Game.tutCreater.RemoveArrow (menuTglResearch.transform);
		}
	}

	/// <summary>
	/// While the ship is in any state other than Straight, tab visibility is left unchanged.
	/// </summary>
	private void UpdateButtonActive()
	{
		if (Game.ship.status != Ship.State.Straight)
		{
			return;
		}

		// A tutorial tab appears once the player's stored tip step is past that tab's step and the
		// tutorial dialog is not currently showing it.
		bool activeOfSkillBtn = Game.player.tutTipsStep > (int)TutStep.TUT_FIRST_UPGRADE && DlgTutorial.Step != TutStep.TUT_FIRST_UPGRADE;

		// SetActive and the highlight run only when visibility changes, so each tab flashes once
		// when it appears rather than every frame.
		if (menuTglSkill.gameObject.activeSelf != activeOfSkillBtn)
		{
			menuTglSkill.gameObject.SetActive(activeOfSkillBtn);
			if (activeOfSkillBtn)
				menuTglSkill.ShowHighLight();
		}

		bool activeOfEngineBtn = Game.player.tutTipsStep > (int)TutStep.TUT_FIRST_ENGINE && DlgTutorial.Step != TutStep.TUT_FIRST_ENGINE;
		if (menuTglEngine.gameObject.activeSelf != activeOfEngineBtn)
		{
			menuTglEngine.gameObject.SetActive(activeOfEngineBtn);
			if (activeOfEngineBtn)
				menuTglEngine.ShowHighLight();
		}

		bool activeOfBuildingBtn = Game.player.tutTipsStep > (int)TutStep.TUT_FIRST_BUILDING && DlgTutorial.Step != TutStep.TUT_FIRST_BUILDING;
		if (menuTglBuilding.gameObject.activeSelf != activeOfBuildingBtn)
		{
			menuTglBuilding.gameObject.SetActive(activeOfBuildingBtn);
			if (activeOfBuildingBtn)
				menuTglBuilding.ShowHighLight();
		}

		bool activeOfResearchBtn = Game.player.tutTipsStep > (int)TutStep.TUT_FIRST_RESEARCH && DlgTutorial.Step != TutStep.TUT_FIRST_RESEARCH;
		if (menuTglResearch.gameObject.activeSelf != activeOfResearchBtn)
		{
			menuTglResearch.gameObject.SetActive(activeOfResearchBtn);
			if (activeOfResearchBtn)
				menuTglResearch.ShowHighLight();
		}

		// The Alien tab appears once at least one alien exists.
		bool activeOfAlienBtn = Game.alienSys.AlienCount() > 0;
		if (menuTglAlien.gameObject.activeSelf != activeOfAlienBtn)
		{
			menuTglAlien.gameObject.SetActive(activeOfAlienBtn);
			if (activeOfAlienBtn)
				menuTglAlien.ShowHighLight();
		}

		// Counts HC already spent, so the tab stays once earned. With a starting HC of 100, 80
		// held and 30 spent, 110 > 100 and Shop is shown.
		bool activeOfShopBtn = Game.player.HC + Game.statistic.consumeHC > Global.PLAYER_INIT_HC;
		if (menuTglShop.gameObject.activeSelf != activeOfShopBtn)
		{
			menuTglShop.gameObject.SetActive(activeOfShopBtn);
			if (activeOfShopBtn)
				menuTglShop.ShowHighLight();
		}
	}

	#region Prompt

	private bool SkillCanUnlock()
	{
		return Game.goSkillRunner.CanUnlock ();
	}

	private bool EngineCanUnlock()
	{
		return Game.ship.HaveCanUnlockEngine();
	}

	/// <summary>
	/// True if any alien is flagged new or the alien market reports an automatic refresh.
	/// </summary>
	private bool AlienHaveNew()
	{
		bool result = false;

		foreach (MDAlien alien in Game.alienSys.dictAliens.Values) {
			if (alien.IsNew)
			{
				result = true;
				break;
			}
		}

		return result || Game.alienMarketSys.HaveAutoRefreshed();

	}

	#endregion
	#region Callback

	/// <summary>
	/// Setting isOn through UIMenuToggle refreshes each icon. OnTglValueChanged then runs once to
	/// set curState to None and post if the bar was open.
	/// </summary>
	public void SetAllTglFalse()
	{
		menuTglSkill.isOn = false;
		menuTglEngine.isOn = false;
		menuTglResearch.isOn = false;
		menuTglBuilding.isOn = false;
		menuTglAlien.isOn = false;
		menuTglShop.isOn = false;

		OnTglValueChanged();
	}

	/// <summary>
	/// Later lines override earlier ones, so if several toggles are on, the last one checked wins.
	/// For example, Skill and Building both on gives Building.
	/// </summary>
	public void OnTglValueChanged()
	{
		State oldState = curState;
		curState = State.None;

		curState = menuTglSkill.isOn ? State.Skill : curState;
		curState = menuTglEngine.isOn ? State.Engine : curState;
		curState = menuTglResearch.isOn ? State.Research : curState;
		curState = menuTglBuilding.isOn ? State.Building : curState;
		curState = menuTglAlien.isOn ? State.Alien : curState;
		curState = menuTglShop.isOn ? State.Shop : curState;

		// Entry None to Not None, or versa.
		if (
			oldState == State.None && curState != State.None ||
			oldState != State.None && curState == State.None)
		{
			// Switching directly from one open tab to another posts nothing.
			NotificationCenter.PostEvent (Notify_MenuListStateChanged, curState);
		}
	}

	#endregion
}
