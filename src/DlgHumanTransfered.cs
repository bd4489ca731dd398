/*
 * Each time the dialog is enabled, it shows prestige humans and the return-to-Earth multiplier's
 * excess over 1 as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgHumanTransfered : Dialog
{
    public Text textHavePrestigeHuman;
    public Text textHaveMultiplier;

	private void OnEnable()
	{
        textHavePrestigeHuman.text = Util.FormatAmount(Escape.Game.statistic.PrestigeHuman);
		// A multiplier of 1.25 shows 25%, and anything below 1 shows 0%.
		double rate =  Escape.Game.statistic.MultiplierReturnEarth < 1.0 ? 0.0
			: Escape.Game.statistic.MultiplierReturnEarth - 1.0;
		textHaveMultiplier.text = string.Format( "{0}%", Util.FormatAmount( rate * 100 ));
	}
}
