/*
 * A cell whose button opens one of three return-to-Earth dialogs, and which shows a tutorial arrow
 * on itself while the first-prestige tutorial step is triggered.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;
using Escape;
using Game = Escape.Game;

public class UIReturnEarthCell : BrideRia.MonoBehaviour {

    public GameObject prefabDlgReturnEarthNotFound;
    public GameObject prefabDlgCanReturnEarth;
    public GameObject prefabDlgCanNotReturnEarth;

    public override void OnStart() {
        base.OnStart();
    }
	
	public void Update () {
	    if (Game.tutCreater.TriggerTutStep(TutStep.TUT_FIRST_PRESTIGE)) {
	        Game.tutCreater.AddArrow(transform, TutArrowDirection.Down);
	    } else {
	        Game.tutCreater.RemoveArrow(transform);
	    }
	}

    public void OnBtnReturnEarth() {
        // The dialog parameter with prestige human count and multiplier is set before any dialog
        // opens, whichever one is chosen.
        DlgReturnEarth.parameter = new DlgReturnEarth.Parameter(Game.ship.AmountOfPrestigeHuman(), Game.ship.MultiplierPrestige());

        // The not-found dialog wins when there is no last livable target and the highest reached
        // planet id is below Global.PRESTIGE_PLANET; otherwise CanPrestige picks between the other
        // two.
        if (Game.ship.lastCanLiveTarget == null && Game.statistic.maxHistoryPlanetId < Global.PRESTIGE_PLANET) {
            UI.ShowDialog(prefabDlgReturnEarthNotFound);
        } else if (Game.ship.CanPrestige()) {
            UI.ShowDialog(prefabDlgCanReturnEarth);
        } else {
            UI.ShowDialog(prefabDlgCanNotReturnEarth);
        }
        // The tutorial step is completed whichever dialog opened.
        Game.tutCreater.CompleteTutStep(TutStep.TUT_FIRST_PRESTIGE);
    }
}
