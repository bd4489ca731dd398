/*
 * Shows the text in strTips when it is set before start, otherwise a random tip from the tips data
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgSpaceObjTips : Dialog
{
    public Text textTips;
	public string strTips = string.Empty;

    public override void OnStart()
    {
        base.OnStart();
		if( string.IsNullOrEmpty(strTips) ) { SetTips(Escape.Game.tipsDataManager.RandomOneTips()); }
		else { SetTips(strTips); }
	}

    public void SetTips(string tips)
    {
        this.textTips.text = tips;
    }
}
