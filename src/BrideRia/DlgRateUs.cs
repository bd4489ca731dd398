/*
 * Rate-us dialog that shows the configured message and passes each of its two button choices to
 * the rate manager, then closes itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
	public class DlgRateUs : Dialog
	{
		public Text textRate;
    	public override void OnStart()
    	{
    		base.OnStart();
    		// An empty configured text keeps the text already set on the prefab.
    		if(!string.IsNullOrEmpty(Game.rateManager.config.text))
    	    {
    	        textRate.text = Game.rateManager.config.text;
    	    }
    	}

    	public void OnBtnGoRate()
    	{
    	    Game.rateManager.GoRate();
    	    Close();
    	}

    	public void OnBtnRemindLater()
    	{
    	    Game.rateManager.RemindLater();
    	    Close();
    	}
	}
}
