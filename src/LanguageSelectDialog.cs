/*
 * Builds one selectable cell per supported language and refreshes every cell when one is chosen,
 * so the selected icon moves to the new language.
 */
using UnityEngine;
using BrideRia;
using System.Collections.Generic;
using SmartLocalization;

public class LanguageSelectDialog : Dialog {

	public GameObject prefabCell;

	public Transform transContent;

	List<SelectLanguageCell> _cells = new List<SelectLanguageCell>();

	public override void OnStart(){
		base.OnStart ();
		this.InitLanguageList ();
	}

	private void InitLanguageList(){
		foreach (var item in L10N.SupportLanguages()) {
			CreateCellByL10NSupport (item);
		}
	}

	private void CreateCellByL10NSupport(L10NSupport support){
		GameObject cellObj = GameObject.Instantiate (prefabCell) as GameObject;
		SelectLanguageCell cell = cellObj.GetComponent<SelectLanguageCell> ();
		cell.BindData (support);
		cell.actionOnSelected = () => {
			this.UpdateListDisplay ();
		};
		// SetParent keeps world scale, so local scale is reset to one to undo any scaling from the
		// parent.
		cellObj.transform.SetParent (transContent);
		var rect = cellObj.GetComponent<RectTransform> ();
		rect.localScale = Vector3.one;
		_cells.Add (cell);
	}

	private void UpdateListDisplay(){
		foreach (var cell in _cells) {
			cell.UpdateUI ();
		}
	}

	/// <summary>
	/// These buttons change the language directly and do not refresh the cells' selection icons.
	/// </summary>
	public void OnBtnEnglish(){
		L10N.Instance.SetLanguage (SystemLanguage.English);
	}

	public void OnBtnChinese(){
		L10N.Instance.SetLanguage (SystemLanguage.ChineseSimplified);
	}
}
