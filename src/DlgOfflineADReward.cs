/*
 * Dialog that shows an SC and science reward set beforehand through PrepareReward. On collect it
 * runs the optional callback, credits both amounts with the AD log source, and closes.
 * PrepareReward must run before OnStart fills the texts.
 */
using System;

using BrideRia;

using UnityEngine;
using UnityEngine.UI;

public class DlgOfflineADReward : Dialog {

	public Text textSC;
	public Text textScience;
	private static double scAmount;
	private static double scienceAmount;

	public Action actionOnCollect;

	public static void PrepareReward (double sc, double science)
	{
		scAmount = sc;
		scienceAmount = science;
	}

	public override void OnStart ()
	{
		base.OnStart ();
		textSC.text = Util.FormatMoney (scAmount);
		textScience.text = Util.FormatMoney (scienceAmount);
	}

	void LateUpdate ()
	{
		// Moving to last sibling every frame keeps the dialog drawn above its siblings.
		transform.SetAsLastSibling ();
	}

	public void OnBtnCollect ()
	{
		if (actionOnCollect != null) {
			actionOnCollect ();
		}
		Escape.Game.player.AddCurrency (Player.Currency.SC, scAmount, LogSource.AD);
		Escape.Game.player.AddCurrency (Player.Currency.Science, scienceAmount, LogSource.AD);
		this.Close ();
	}
}
