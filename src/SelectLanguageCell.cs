/*
 * List row for one language: shows its name, is marked when it matches the current language, and
 * switches to that language when clicked.
 */
using UnityEngine;
using BrideRia;
using UnityEngine.UI;
using System;

public class SelectLanguageCell : BrideRia.MonoBehaviour {

	private L10NSupport l10nSupport;

	public Image imgSelectedIcon;

	public Text textDisplay;

	//isSelected
	public Action actionOnSelected;

	public override void OnStart(){
		base.OnStart ();
	}

	public void BindData(L10NSupport suport){
		this.l10nSupport = suport;
		this.UpdateUI ();
	}

	public void UpdateUI(){
		textDisplay.text = l10nSupport.DisplayName;
		imgSelectedIcon.enabled = string.Equals (L10N.Instance.CurISOCode (), l10nSupport.ISOCode);
	}

	public void OnBtnClick(){
		// Clicks before BindData are ignored; after switching, the owner's callback lets every row
		// redraw its icon.
		if (l10nSupport != null) {
			L10N.Instance.SetLanguage (this.l10nSupport.SysLanguage);
			if (actionOnSelected != null) {
				actionOnSelected ();
			}
		}
	}
}
