/*
 * Switches the menu's list panels to match the menu bar's toggle state: each state shows its own
 * list, and Skill or Engine also shows the upgrade adjuster. Toggle changes go through
 * OnTglValueChanged, which lets the bar update, swaps panels, and plays a move-in or move-out
 * animation when the bar goes from no selection to some, or back. The previous bar state is kept
 * between calls to spot those changes, and ChangedAniState skips plays that would show an empty
 * panel or hide an already hidden one.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemNavigation : BrideRia.MonoBehaviour {

	public UIMenuBar menuBar;
	public UIUpgradeAdjuster upgradeAdjuster;

	public UISkillList skillList;
	public UIEngineList engineList;
	public UIResearchList researchList;
    public UIBuildingList buildingList;
    public UIAlienList alienList;
    public UIShopList shopList;

    public bool enteringPlanet;

    /// <summary>
    /// Bar state recorded at the end of the last toggle change, compared with the new state to tell
    /// an opening from a closing.
    /// </summary>
    private UIMenuBar.State _oldBarState;

    public override void OnStart() {
        base.OnStart();
        OnMenuTypeChanged();

        // With no selection at start, MoveIn is chosen but ChangedAniState drops it, so nothing
        // plays; an existing selection is shown in place with MovePermanent.
        var state = menuBar.curState == UIMenuBar.State.None ? UIAniState.MoveIn : UIAniState.MovePermanent;
        ChangedAniState(state);
    }

    private void OnMenuTypeChanged() {
        // With nothing selected the panels are left as they are, so the last list keeps showing
        // during the move-out; the hide-complete animation event later switches them off.
        if (menuBar.curState == UIMenuBar.State.None) { return; }

        upgradeAdjuster.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Skill || menuBar.curState == UIMenuBar.State.Engine);
        skillList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Skill);
        engineList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Engine);
        researchList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Research);
        buildingList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Building);
        alienList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Alien);
        shopList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Shop);
    }

	public void ChangedAniState(UIAniState state) {
		// Move-in and permanent plays are ignored while nothing is selected, and move-out is
		// ignored when the last recorded state was already None.
		if (menuBar.curState == UIMenuBar.State.None && 
			(state == UIAniState.MoveIn || state == UIAniState.MovePermanent)) {
			return;
		} else if (_oldBarState == UIMenuBar.State.None && state == UIAniState.MoveOut) {
			return;
		}

        // The animator state is found by the enum member's name, so the controller needs states
        // named like MoveIn and MoveOut.
        animator.Play(state.ToString());
	}
	
	public void OnTglValueChanged() {
        // The bar updates curState first; everything below reads the new state.
        menuBar.OnTglValueChanged();
        
        OnMenuTypeChanged();

        // While entering a planet only the panels are swapped and no move animation plays, but
        // _oldBarState is still updated.
        if (!enteringPlanet) {
            if (_oldBarState == UIMenuBar.State.None && menuBar.curState != UIMenuBar.State.None) {
                ChangedAniState(UIAniState.MoveIn);
            } else if (_oldBarState != UIMenuBar.State.None && menuBar.curState == UIMenuBar.State.None) {
                ChangedAniState(UIAniState.MoveOut);
            }
        }
        _oldBarState = menuBar.curState;
	}

	public void OnBtnCloseList() {
        if (menuBar.curState == UIMenuBar.State.None) { return; }
		menuBar.SetAllTglFalse();
	       if (!enteringPlanet) {
	        ChangedAniState(UIAniState.MoveOut);
	        }
	}

    public void OnAniEventNormalHideComplete() {
        // Unlike OnMenuTypeChanged this also shows the upgrade adjuster for Building, and it runs
        // with None too, where every list ends up hidden.
        upgradeAdjuster.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Skill || menuBar.curState == UIMenuBar.State.Engine || menuBar.curState == UIMenuBar.State.Building);
        skillList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Skill);
        engineList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Engine);
        researchList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Research);
        buildingList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Building);
        alienList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Alien);
        shopList.gameObject.SetActive(menuBar.curState == UIMenuBar.State.Shop);
    }
}
