/*
 * Shows the Inspector-assigned dialog prefab through UI.ShowDialog, with null as its second
 * argument, each time the attached Button is clicked.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class OpenPrefabDlgButton : BrideRia.MonoBehaviour {
	public GameObject prefabDlg;
	
	private Button _button;

	override public void OnStart() {
		base.OnStart();
		
		_button = GetComponent<Button>();
		_button.onClick.AddListener(OnBtnClick);
	}
	
	public void OnBtnClick() {
		UI.ShowDialog(prefabDlg, null);
	}
}
