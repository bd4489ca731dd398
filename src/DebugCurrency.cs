/*
 * Debug panel that shows HC, SC and consumed HC every frame and scales either balance up or down
 * tenfold.
 */
using UnityEngine;
using UnityEngine.UI;
using Escape;

public class DebugCurrency : MonoBehaviour
{
	public Text 			textCurSC;
	public Text 			textCurHC;
	public Text				textConsumeHC;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		textCurHC.text = Util.FormatMoney(Game.player.HC);
		textCurSC.text = Util.FormatMoney(Game.player.SC);
		textConsumeHC.text = Util.FormatMoney(Game.statistic.consumeHC);
	}

	#region Button Handlers

	public void OnBtnAddSC()
	{
		// Adding nine times the balance multiplies it by ten, so 50 becomes 500.
		Game.player.AddCurrency(Player.Currency.SC, Game.player.SC * 9, LogSource.DEBUG);
	}

	public void OnBtnSubSC()
	{
		// Costing 90% leaves a tenth, so 500 becomes 50. A balance under 1 is topped up by 1, so
		// later multiplications don't stay stuck at zero.
		Game.player.Cost(Player.Currency.SC, Game.player.SC * 0.9, LogSource.DEBUG);
		if(Game.player.SC < 1)
		{
			Game.player.AddCurrency(Player.Currency.SC, 1, LogSource.DEBUG);
		}
	}

	public void OnBtnAddHC()
	{
		Game.player.AddCurrency(Player.Currency.HC, Game.player.HC * 9, LogSource.DEBUG);
	}


	public void OnBtnSubHC()
	{
		Game.player.Cost(Player.Currency.HC, Game.player.HC * 0.9, LogSource.DEBUG);
		if(Game.player.HC < 1)
		{
			Game.player.AddCurrency(Player.Currency.HC, 1, LogSource.DEBUG);
		}
	}

	#endregion
}
